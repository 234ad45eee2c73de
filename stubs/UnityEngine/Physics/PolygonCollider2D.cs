// Stand-in for the Unity engine: PolygonCollider2D, closed paths around offset (none until set).
using System.Collections.Generic;

namespace UnityEngine
{
	public class PolygonCollider2D : Collider2D
	{
		List<Vector2[]> paths = new List<Vector2[]>();

		/// <summary>Growing adds empty paths; shrinking drops the last ones.</summary>
		public int pathCount
		{
			get => paths.Count;
			set
			{
				while (paths.Count < value) paths.Add(new Vector2[0]);
				paths.RemoveRange(value, paths.Count - value);
			}
		}

		public Vector2[] GetPath(int index) => paths[index];

		public void SetPath(int index, Vector2[] points) => paths[index] = (Vector2[])points.Clone();

		internal override List<Vector2[]> WorldPaths() => paths.ConvertAll(ToWorld);
	}
}
