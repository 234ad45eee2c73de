// Stand-in for the Unity engine: EdgeCollider2D, an open line through points around offset.
using System.Collections.Generic;

namespace UnityEngine
{
	public class EdgeCollider2D : Collider2D
	{
		Vector2[] _points = { new Vector2(-0.5F, 0F), new Vector2(0.5F, 0F) };

		public Vector2[] points
		{
			get => _points;
			set => _points = (Vector2[])value.Clone();
		}

		/// <summary>A line holds no point, as in Box2D.</summary>
		internal override bool OverlapPoint(Vector2 p) => false;

		internal override List<Vector2[]> WorldPaths() => new List<Vector2[]> { ToWorld(_points) };
	}
}
