// Stand-in for the Unity engine: the Plane value type.
using System;

namespace UnityEngine
{
	public struct Plane
	{
		Vector3 normal;
		float distance;

		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			normal = inNormal.normalized;
			distance = -Vector3.Dot(normal, inPoint);
		}

		/// <summary>As Unity: false with enter 0 when parallel, false with a negative enter when behind the origin.</summary>
		public bool Raycast(Ray ray, out float enter)
		{
			float vdot = Vector3.Dot(ray.direction, normal);
			float ndot = -Vector3.Dot(ray.origin, normal) - distance;
			if (Math.Abs(vdot) < 8 * float.Epsilon)
			{
				enter = 0F;
				return false;
			}
			enter = ndot / vdot;
			return enter > 0F;
		}
	}
}
