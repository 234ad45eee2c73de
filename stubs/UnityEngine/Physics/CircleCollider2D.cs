// Stand-in for the Unity engine: CircleCollider2D, a circle of radius around offset.
using System;

namespace UnityEngine
{
	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5F;

		Vector2 center => transform.TransformPoint(offset);

		/// <summary>The radius scaled by the larger of the transform's x and y scales, as in Unity.</summary>
		float worldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
			}
		}

		public override Bounds bounds
		{
			get
			{
				Vector2 c = center;
				float r = worldRadius;
				return new Bounds(new Vector3(c.x, c.y, transform.position.z), new Vector3(2 * r, 2 * r, 0F));
			}
		}

		internal override bool OverlapPoint(Vector2 p)
		{
			Vector2 q = p - center;
			float r = worldRadius;
			return q.x * q.x + q.y * q.y <= r * r;
		}
	}
}
