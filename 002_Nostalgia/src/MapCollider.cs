/*
 * Keeps one tile's collision outline for one chunk of the map as the union of its cells' polygons.
 * AddCell and RemoveCell record cell positions, register undo and set dirty. UpdateCollider then
 * collects the tile collider's polygons at each recorded cell's centre, unions them with Clipper
 * and writes the resulting paths into the PolygonCollider2D. Create builds a hidden child of the
 * map for it.
 */
using System.Collections.Generic;
using UnityEngine;
using Nostalgia.ClipperLib;

namespace Nostalgia
{
	/// <summary>
	/// One PolygonCollider2D holding the union of the combinable colliders of one tile in one
	/// region of the map.
	/// </summary>
	[AddComponentMenu("")]
	[DontMove(true)]
	public sealed class MapCollider : MonoBehaviour
	{
		[SerializeField]
		private Map _Map;
		[SerializeField]
		private Point2 _Position;
		[SerializeField]
		private Tile _Tile;
		[SerializeField]
		private PolygonCollider2D _PolygonCollider;

		/// <summary>
		/// Cell positions rather than cells, since serialized cells come back as copies.
		/// </summary>
		[SerializeField]
		private List<Point2> _Cells = new List<Point2>();

		/// <summary>
		/// Not serialized, so it is false after a load. AddCell and a RemoveCell that finds the
		/// position both set it.
		/// </summary>
		[System.NonSerialized]
		public bool dirty;

		public Point2 position
		{
			get { return _Position; }
		}

		public Tile tile
		{
			get { return _Tile; }
		}

		public PolygonCollider2D polygonCollider
		{
			get { return _PolygonCollider; }
		}

		public bool hasCells
		{
			get { return _Cells.Count > 0; }
		}

		/// <summary>
		/// Regions are the same as chunks.
		/// </summary>
		public static Point2 CellToColliderPos(Cell cell)
		{
			return Chunk.CellToChunkPos(cell);
		}

		public bool ContainsCell(Cell cell)
		{
			return _Cells.Contains(cell.position);
		}

		public void AddCell(Cell cell)
		{
			ComponentUtility.RegisterCompleteObjectUndo(this, "Add Cell");
			_Cells.Add(cell.position);
			ComponentUtility.SetDirty(this);
			dirty = true;
		}

		public void RemoveCell(Cell cell)
		{
			ComponentUtility.RegisterCompleteObjectUndo(this, "Remove Cell");
			// Undo is registered even when the position is absent. Only a real removal marks the
			// object dirty.
			if (_Cells.Remove(cell.position))
			{
				ComponentUtility.SetDirty(this);
				dirty = true;
			}
		}

		/// <summary>
		/// Rebuilds the paths from the polygons of every cell, centred on the cell; with no tile
		/// collider the paths are cleared.
		/// </summary>
		public void UpdateCollider()
		{
			var polygons = new List<List<Vector2>>();
			var tileCollider = _Tile != null ? _Tile.tileCollider : null;
			if (tileCollider != null)
			{
				int count = _Cells.Count;
				for (int i = 0; i < count; i++)
				{
					// Adding half a cell moves from the cell's map point to its centre, as
					// CellObject.position does.
					var center = (Vector2)_Map.MapPointToLocalPoint(_Cells[i]) + new Vector2(0.5f, 0.5f);
					tileCollider.GetPolygons(center, polygons);
				}
				// The trigger setting follows the tile only when it has a collider; otherwise the
				// old setting stays.
				_PolygonCollider.isTrigger = tileCollider.isTrigger;
			}

			var paths = Clipper.Union(polygons);
			// Setting pathCount first drops any old paths beyond the new count before the new
			// paths are written.
			_PolygonCollider.pathCount = paths.Count;
			for (int i = 0; i < paths.Count; i++)
			{
				_PolygonCollider.SetPath(i, paths[i].ToArray());
			}
		}

		public static MapCollider Create(Map map, Point2 position, Tile tile)
		{
			GameObject gameObject = new GameObject("MapCollider " + position, typeof(MapCollider));
			gameObject.hideFlags = HideFlags.HideInHierarchy;
			gameObject.transform.SetParent(map.transform, false);
			// Stays at the map's origin, since the path points are already in map-local
			// coordinates; an offset would shift the whole outline.
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localRotation = Quaternion.identity;
			gameObject.transform.localScale = Vector3.one;
			// The layer is copied so the collider collides as the map does.
			gameObject.layer = map.gameObject.layer;

			MapCollider mapCollider = gameObject.GetComponent<MapCollider>();
			mapCollider._Map = map;
			mapCollider._Position = position;
			mapCollider._Tile = tile;
			mapCollider._PolygonCollider = ComponentUtility.AddComponent<PolygonCollider2D>(gameObject);

			ComponentUtility.RegisterCreatedObjectUndo(gameObject, "Create MapCollider");

			return mapCollider;
		}

		public void UpdateHideFlags()
		{
			gameObject.hideFlags = HideFlags.HideInHierarchy;
		}

		public void ChangeEnable(bool enable)
		{
			gameObject.SetActive(enable);
		}

		public void Destroy()
		{
			ComponentUtility.Destroy(gameObject);
		}
	}
}
