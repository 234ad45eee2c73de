// Stand-in for the Unity engine: Collider2D, the base of the 2D colliders, with plain shape tests in world space.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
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

		/// <summary>The outline in world space.</summary>
		internal virtual List<Vector2[]> WorldPaths() => new List<Vector2[]>();

		internal Vector2[] ToWorld(Vector2[] local) => Array.ConvertAll(local, p => (Vector2)transform.TransformPoint(p + offset));

		/// <summary>Inside a polygon (even-odd over all paths).</summary>
		internal virtual bool OverlapPoint(Vector2 p)
		{
			bool inside = false;
			foreach (var w in WorldPaths())
				for (int i = 0, j = w.Length - 1; i < w.Length; j = i++)
					if ((w[j].y > p.y) != (w[i].y > p.y) && p.x < w[j].x + (p.y - w[j].y) * (w[i].x - w[j].x) / (w[i].y - w[j].y)) inside = !inside;
			return inside;
		}
	}
}
