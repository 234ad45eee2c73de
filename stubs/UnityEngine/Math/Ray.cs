// Stand-in for the Unity engine: the Ray value type.
namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin { get; }
		public Vector3 direction { get; }

		/// <summary>The direction is normalized, as in Unity.</summary>
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }

		public Vector3 GetPoint(float distance) => origin + direction * distance;
	}
}
