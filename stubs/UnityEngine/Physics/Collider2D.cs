// Stand-in for the Unity engine: Collider2D, the base of the 2D colliders, with plain shape tests in world space.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		const float Tolerance = 0.01F;

		public Vector2 offset { get; set; }
		public bool isTrigger { get; set; }

		/// <summary>World box around the shape; zero size at the transform when there is no shape.</summary>
		public virtual Bounds bounds
		{
			get
			{
				Vector3 c = transform.position;
				float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
				foreach (var path in WorldPaths())
					foreach (var p in path)
					{
						x0 = Math.Min(x0, p.x); y0 = Math.Min(y0, p.y);
						x1 = Math.Max(x1, p.x); y1 = Math.Max(y1, p.y);
					}
				if (x0 > x1) return new Bounds(c, Vector3.zero);
				return new Bounds(new Vector3((x0 + x1) / 2, (y0 + y1) / 2, c.z), new Vector3(x1 - x0, y1 - y0, 0F));
			}
		}

		/// <summary>The outline in world space: closed polygons, or open lines when closed is false.</summary>
		internal virtual List<Vector2[]> WorldPaths() => new List<Vector2[]>();
		internal virtual bool closed => true;

		internal Vector2[] ToWorld(Vector2[] local) => Array.ConvertAll(local, p => (Vector2)transform.TransformPoint(p + offset));

		/// <summary>Inside a polygon (even-odd over all paths), or within a small tolerance of an open line.</summary>
		internal virtual bool OverlapPoint(Vector2 p)
		{
			bool inside = false;
			foreach (var (a, b) in Segments())
				if (!closed) { if (Near(p, a, b)) return true; }
				else if ((a.y > p.y) != (b.y > p.y) && p.x < a.x + (p.y - a.y) * (b.x - a.x) / (b.y - a.y)) inside = !inside;
			return inside;
		}

		/// <summary>Distance along the ray in units of direction (0 when the origin is inside), or -1.</summary>
		internal virtual float Cast(Vector2 o, Vector2 d)
		{
			if (OverlapPoint(o)) return 0F;
			float best = -1F;
			foreach (var (a, b) in Segments())
			{
				Vector2 e = b - a, ao = a - o;
				float den = d.x * e.y - d.y * e.x;
				if (den == 0F) continue;
				float t = (ao.x * e.y - ao.y * e.x) / den, s = (ao.x * d.y - ao.y * d.x) / den;
				if (t >= 0F && s >= 0F && s <= 1F && (best < 0F || t < best)) best = t;
			}
			return best;
		}

		IEnumerable<(Vector2, Vector2)> Segments()
		{
			foreach (var w in WorldPaths())
				for (int i = closed ? 0 : 1; i < w.Length; i++)
					yield return (w[i == 0 ? w.Length - 1 : i - 1], w[i]);
		}

		static bool Near(Vector2 p, Vector2 a, Vector2 b)
		{
			Vector2 e = b - a, q = p - a;
			float len = e.x * e.x + e.y * e.y;
			float s = len > 0F ? Math.Clamp((q.x * e.x + q.y * e.y) / len, 0F, 1F) : 0F;
			float dx = q.x - s * e.x, dy = q.y - s * e.y;
			return dx * dx + dy * dy <= Tolerance * Tolerance;
		}
	}
}
