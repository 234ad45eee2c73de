/*
 * Invokes its UnityEvent whenever any 2D collision with this object begins, whatever the other
 * collider is.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Nostalgia.Example
{
	[AddComponentMenu("Nostalgia/Example/TrapSwitch")]
	public class TrapSwitch : MonoBehaviour
	{
		public UnityEvent switchEvent;

		void OnCollisionEnter2D(Collision2D collision)
		{
			if(switchEvent != null)
			{
				switchEvent.Invoke();
			}
		}
	}
}
