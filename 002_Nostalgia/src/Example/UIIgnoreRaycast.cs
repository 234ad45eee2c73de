/*
 * Makes this UI object reject every raycast, so pointer events pass through to elements behind it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Nostalgia.Example
{
	[AddComponentMenu("Nostalgia/Example/UIIgnoreRaycast")]
	public class UIIgnoreRaycast : MonoBehaviour, ICanvasRaycastFilter
	{
		public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
		{
			return false;
		}
	}
}
