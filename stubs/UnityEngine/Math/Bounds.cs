// Stand-in for the Unity engine: the Bounds value type (an axis-aligned box).
namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; }

		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

		public Vector3 min => center - size * 0.5F;
		public Vector3 max => center + size * 0.5F;

		/// <summary>Inclusive on every face.</summary>
		public bool Contains(Vector3 point)
		{
			Vector3 e = size * 0.5F;
			return point.x >= center.x - e.x && point.x <= center.x + e.x
				&& point.y >= center.y - e.y && point.y <= center.y + e.y
				&& point.z >= center.z - e.z && point.z <= center.z + e.z;
		}
	}
}
