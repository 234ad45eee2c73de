using System.Collections.Generic;
using UnityEngine;

namespace Nostalgia
{
	/// <summary>
	/// The collider a tile gives its cells. Each cell gets its own collider, placed by offset,
	/// unless the collider is combined into the map's MapColliders.
	/// </summary>
	public abstract class TileColliderBase : ScriptableObject
	{
		/// <summary>
		/// Box and polygon colliders marked so are merged per region into MapColliders.
		/// </summary>
		public bool isCombine;
		public bool isTrigger;
		public Vector2 offset;

		/// <summary>
		/// Whether UpdateCollider would change collider for a cell centred at cellPos.
		/// </summary>
		public abstract bool IsUpdateCollider(Collider2D collider, Vector2 cellPos);

		/// <summary>
		/// Returns the collider the cell should use: collider if it fits on holder, otherwise a new
		/// one there. It is placed at vertex plus offset; dirty tells whether anything changed.
		/// </summary>
		public abstract Collider2D UpdateCollider(Collider2D collider, GameObject holder, Vector2 vertex, bool isMoving, out bool dirty);

		/// <summary>
		/// Sets the shape only; returns true if it changed.
		/// </summary>
		protected abstract bool UpdateColliderProperty(Collider2D collider);

		/// <summary>
		/// Adds the outline of a cell centred at cellPos, in map coordinates, oriented so that
		/// Clipper.Orientation is true.
		/// </summary>
		public virtual void GetPolygons(Vector2 cellPos, List<List<Vector2>> polygons)
		{
		}
	}
}
