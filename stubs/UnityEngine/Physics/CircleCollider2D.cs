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

		internal override float Cast(Vector2 o, Vector2 d)
		{
			if (OverlapPoint(o)) return 0F;
			Vector2 q = o - center;
			float r = worldRadius;
			float a = d.x * d.x + d.y * d.y, b = 2 * (q.x * d.x + q.y * d.y), c = q.x * q.x + q.y * q.y - r * r;
			float disc = b * b - 4 * a * c;
			if (a == 0F || disc < 0F) return -1F;
			float t = (-b - (float)Math.Sqrt(disc)) / (2 * a);
			return t >= 0F ? t : -1F;
		}
	}
}
