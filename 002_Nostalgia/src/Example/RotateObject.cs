/*
 * Spins the object about its own z axis every frame.
 */
using UnityEngine;

namespace Nostalgia.Example
{
	[AddComponentMenu("Nostalgia/Example/RotateObject")]
	public class RotateObject : MonoBehaviour
	{
		/// <summary>
		/// Degrees per second; a negative value spins the other way.
		/// </summary>
		public float speed = 10f;

		private void Update()
		{
			base.transform.localRotation *= Quaternion.AngleAxis(speed * Time.deltaTime, Vector3.forward);
		}
	}
}
