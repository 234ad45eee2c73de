using UnityEngine;

namespace Nostalgia
{
	/// <summary>
	/// A tile collider made of one T on each cell.
	/// </summary>
	public abstract class TileCollider<T> : TileColliderBase where T : Collider2D
	{
		public override bool IsUpdateCollider(Collider2D collider, Vector2 cellPos)
		{
			var t = collider as T;
			return t == null || t.offset != cellPos + offset || t.isTrigger != isTrigger;
		}

		/// <summary>
		/// Reusing the collider keeps triggers from firing exit and enter again when the tile
		/// changes to one with the same collider.
		/// </summary>
		public override Collider2D UpdateCollider(Collider2D collider, GameObject holder, Vector2 vertex, bool isMoving, out bool dirty)
		{
			dirty = false;
			var t = collider as T;
			if (t == null || t.gameObject != holder)
			{
				t = ComponentUtility.AddComponent<T>(holder);
				dirty = true;
			}
			if (t.offset != vertex + offset)
			{
				t.offset = vertex + offset;
				dirty = true;
			}
			if (t.isTrigger != isTrigger)
			{
				t.isTrigger = isTrigger;
				dirty = true;
			}
			if (UpdateColliderProperty(t))
			{
				dirty = true;
			}
			// Shown read-only on a cell object, hidden from the inspector on the map, as in
			// Chunk.UpdateHideFlags.
			if (isMoving)
			{
				t.hideFlags &= ~HideFlags.HideInInspector;
				t.hideFlags |= HideFlags.NotEditable;
			}
			else
			{
				t.hideFlags &= ~HideFlags.NotEditable;
				t.hideFlags |= HideFlags.HideInInspector;
			}
			return t;
		}
	}
}
