// Stand-in for the Unity engine: BoxCollider2D, a rectangle of size around offset.
using System.Collections.Generic;

namespace UnityEngine
{
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1F, 1F);

		internal override List<Vector2[]> WorldPaths()
		{
			float x = size.x / 2, y = size.y / 2;
			return new List<Vector2[]> { ToWorld(new[] { new Vector2(-x, -y), new Vector2(x, -y), new Vector2(x, y), new Vector2(-x, y) }) };
		}
	}
}
