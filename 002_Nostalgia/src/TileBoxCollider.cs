using System.Collections.Generic;
using UnityEngine;

namespace Nostalgia
{
	/// <summary>
	/// Box collider for a tile, size wide and high around the cell centre plus offset.
	/// </summary>
	public sealed class TileBoxCollider : TileCollider<BoxCollider2D>
	{
		public Vector2 size = new Vector2(1f, 1f);

		protected override bool UpdateColliderProperty(Collider2D collider)
		{
			var boxCollider = collider as BoxCollider2D;
			if (boxCollider.size != size)
			{
				boxCollider.size = size;
				return true;
			}
			return false;
		}

		public override bool IsUpdateCollider(Collider2D collider, Vector2 cellPos)
		{
			if (base.IsUpdateCollider(collider, cellPos))
			{
				return true;
			}
			var boxCollider = collider as BoxCollider2D;
			return boxCollider.size != size;
		}

		/// <summary>
		/// Counter-clockwise with y up, the orientation Clipper.Orientation reports as true.
		/// </summary>
		public override void GetPolygons(Vector2 cellPos, List<List<Vector2>> polygons)
		{
			var min = cellPos + offset - size * 0.5f;
			var max = cellPos + offset + size * 0.5f;
			polygons.Add(new List<Vector2>
			{
				new Vector2(min.x, min.y),
				new Vector2(max.x, min.y),
				new Vector2(max.x, max.y),
				new Vector2(min.x, max.y),
			});
		}
	}
}
