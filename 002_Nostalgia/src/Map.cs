/*
 * Stores a rectangular tile grid whose cells sit in chunk objects, and edits it by putting,
 * filling, flood-filling, stamping, erasing, resizing, inserting or removing rows and columns, and
 * painting vertex colours. Each Map adds itself to a static list in Awake and leaves it in
 * OnDestroy, which lets the static FindCell and FindCells search every active, enabled map at a
 * world point. Lookups go through lazily built dictionaries from positions to cells and chunks,
 * and from colliders to cells; edits either patch those dictionaries directly or flag them for a
 * rebuild. An edit marks chunks and map colliders dirty, and LateUpdate then rebuilds the dirty
 * map colliders, then the dirty chunk meshes and the tint. Undo records and dirty marks go through
 * ComponentUtility before each change, and Start migrates older serialized data once through
 * UpdateSerialize.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using Object = UnityEngine.Object;

namespace Nostalgia
{
	/// <summary>
	/// Scene component that owns the grid. ExecuteInEditMode makes Awake, Start, LateUpdate and the
	/// enable callbacks run in the editor as well, so edits made outside play mode still rebuild
	/// meshes and colliders.
	/// </summary>
	[AddComponentMenu("Nostalgia/Map")]
	[ExecuteInEditMode]
	[DontMove(false)]
	[HelpURL("http://nostalgia-docs.example/en/manual/component-reference/map")]
	public class Map : MonoBehaviour
	{
		/// <summary>
		/// Anchor that Resize uses to shift existing cells horizontally. Left keeps x unchanged,
		/// Right shifts by the full change in width, and Center shifts by half of it.
		/// </summary>
		public enum HorizontalPivot
		{
			Left,
			Center,
			Right
		}
		
		/// <summary>
		/// Vertical anchor for Resize. Map y grows upward from row 0, so Bottom keeps y unchanged,
		/// and Top shifts cells by the full change in height so that the top row stays on top.
		/// </summary>
		public enum VerticalPivot
		{
			Top,
			Center,
			Bottom
		}
		
		/// <summary>
		/// Grid size in cells. IsCellContains accepts x in [0, _Width) and y in [0, _Height). Only
		/// Resize, InsertCell, RemoveCell and Copy change these values.
		/// </summary>
		[SerializeField]
		int _Width = 16;
		
		[SerializeField]
		int _Height = 16;
		
		[SerializeField]
		TileSet _TileSet;
		
		/// <summary>
		/// The sortingLayerID and sortingOrder setters copy these values to every non-null chunk.
		/// </summary>
		[SerializeField]
		int _SortingLayerID;
		
		[SerializeField]
		int _SortingOrder;
		
		/// <summary>
		/// Chunk objects that hold the placed cells, each cell added to the chunk at
		/// Chunk.CellToChunkPos of its position. The order of this list, followed by each chunk's
		/// own cell order, defines the flat index used by cellCount and GetCell(int).
		/// </summary>
		[SerializeField]
		List<Chunk> _Chunks = new List<Chunk>();
		
		[SerializeField]
		List<Stamp> _Stamps = new List<Stamp>();
		
		/// <summary>
		/// Tint that Repaint multiplies with the tile set material's _Color. The color setter only
		/// stores the value, and the next Repaint applies it.
		/// </summary>
		[SerializeField]
		Color _Color = Color.white;
		
		/// <summary>
		/// Repaint creates this block the first time the combined colour differs from _CachedColor.
		/// All chunks then share the one block.
		/// </summary>
		MaterialPropertyBlock _MaterialPropertyBlock;
		
		/// <summary>
		/// Flat cell list in data saved before chunks existed. The version-200 step of
		/// UpdateSerialize moves these cells into chunks and then clears the list.
		/// </summary>
		[SerializeField, HideInInspector]
		List<Cell> _Cells = new List<Cell>();
		
		/// <summary>
		/// Shared colliders. Each one merges the cells of one tile that uses a combinable box or
		/// polygon collider, and is found by its collider position and tile.
		/// </summary>
		[SerializeField]
		List<MapCollider> _MapColliders = new List<MapCollider>();
		
		/// <summary>
		/// Shader id of _Color. PropertyInitialize resolves it once, and every map shares it.
		/// </summary>
		static int s_ColorID;
		static bool s_PropertyInitialized = false;
		
		/// <summary>
		/// When true, the next read of cellDic rebuilds _CellDic. SetDirty sets it, and so do
		/// Resize, InsertCell and RemoveCell when cells actually moved.
		/// </summary>
		bool _ChangedCellDic;
		Dictionary<Point2, Cell> _CellDic;
		
		/// <summary>
		/// Built only when null and never flagged for a rebuild. Edits that add, replace or destroy
		/// colliders must add or remove entries themselves. AllClear sets it to null.
		/// </summary>
		Dictionary<Collider2D, Cell> _ColliderCellDic;
		
		/// <summary>
		/// Rebuilt from _Chunks on demand. SetDirty sets it to null, and AddChunk, RemoveTile and
		/// RemoveUnusedSubComponent patch it only when it already exists.
		/// </summary>
		[NonSerialized]
		Dictionary<Point2, Chunk> _ChunkDic;
		
		/// <summary>
		/// Last colour sent to the property block. Awake seeds it with the material colour, so
		/// while _Color is white the combined colour equals the cache and Repaint creates no block.
		/// For example, a white tint times a material colour of (1, 0.5, 0.5, 1) is still (1, 0.5,
		/// 0.5, 1).
		/// </summary>
		Color _CachedColor = Color.white;
		
		/// <summary>
		/// Renderer held only by old data. The version-0 migration destroys it, and so does
		/// DestroySubComponents.
		/// </summary>
		[SerializeField, HideInInspector]
		MeshRenderer _DummyRenderer;
		
		public int width
		{
			get
			{
				return _Width;
			}
		}
		
		public int height
		{
			get
			{
				return _Height;
			}
		}
		
		/// <summary>
		/// Setting a different tile set records undo, reattaches every cell and stamp to the new
		/// set, and forces a full rebuild of meshes and map colliders. Assigning the set that is
		/// already held does nothing.
		/// </summary>
		public TileSet tileSet
		{
			get
			{
				return _TileSet;
			}
			set
			{
				if (_TileSet != value)
				{
					ComponentUtility.RecordObject(this, "Change Tile Set");
					_TileSet = value;
					ChangedTileSet();
					ComponentUtility.SetDirty(this);
				}
			}
		}
		
		/// <summary>
		/// Builds a new list of all cells in flat order on each call. Resize, InsertCell and
		/// RemoveCell iterate over this snapshot because MoveCells and RemoveTile change the
		/// chunks' own cell lists.
		/// </summary>
		List<Cell> GetCells()
		{
			var cells = new List<Cell>();
			var chunkCount = _Chunks.Count;
			
			for (int chunkIndex = 0; chunkIndex < chunkCount; chunkIndex++)
			{
				var chunk = _Chunks[chunkIndex];
				var cellCount = chunk.cellCount;
				for (int cellIndex = 0; cellIndex < cellCount; cellIndex++)
					cells.Add(chunk.GetCell(cellIndex));
			}
			
			return cells;
		}
		
		/// <summary>
		/// Sum of the cell counts of all chunks, in the same flat order as GetCell(int).
		/// </summary>
		public int cellCount
		{
			get
			{
				int cellCount = 0;
				var chunkCount = _Chunks.Count;
				for (int chunkIndex = 0; chunkIndex < chunkCount; chunkIndex++)
				{
					var chunk = _Chunks[chunkIndex];
					cellCount += chunk.cellCount;
				}
				return cellCount;
			}
		}
		
		/// <summary>
		/// Subtracts each chunk's count from the index until the index falls inside a chunk. For
		/// example, with chunks of 3 and 5 cells, index 4 is not below 3, so it becomes 1 and the
		/// second chunk's cell 1 is returned. An index at or past cellCount returns null.
		/// </summary>
		public Cell GetCell(int index)
		{
			var chunkCount = _Chunks.Count;
			
			for (int chunkIndex = 0; chunkIndex < chunkCount; chunkIndex++)
			{
				var chunk = _Chunks[chunkIndex];
				var cellCount = chunk.cellCount;
				
				if (index < cellCount)
					return chunk.GetCell(index);
				
				index -= cellCount;
			}
			return null;
		}
		
		public int chunkCount
		{
			get
			{
				return _Chunks.Count;
			}
		}
		
		/// <summary>
		/// Indexes the list directly, so an index outside the list throws
		/// ArgumentOutOfRangeException. GetStamp instead returns null in that case.
		/// </summary>
		public Chunk GetChunk(int index)
		{
			return _Chunks[index];
		}
		
		public int mapColliderCount
		{
			get
			{
				return _MapColliders.Count;
			}
		}
		
		public MapCollider GetMapCollider(int index)
		{
			return _MapColliders[index];
		}
		
		public int stampCount
		{
			get
			{
				return _Stamps.Count;
			}
		}
		
		/// <summary>
		/// Returns null for any index outside [0, stampCount).
		/// </summary>
		public Stamp GetStamp(int index)
		{
			if (0 <= index && index < _Stamps.Count)
				return _Stamps[index];
			else
				return null;
		}
		
		public int IndexOfStamp(Stamp stamp)
		{
			return _Stamps.IndexOf(stamp);
		}
		
        /// <summary>
        /// Looks up the shader id only on the first call; Awake and Repaint call this before they
        /// use s_ColorID.
        /// </summary>
        static void PropertyInitialize()
        {
            if (!s_PropertyInitialized)
            {
                s_ColorID = Shader.PropertyToID("_Color");
                s_PropertyInitialized = true;
            }
        }
		
		/// <summary>
		/// The setter writes no undo record and no dirty mark. Repaint, which LateUpdate calls,
		/// detects the new colour by comparing against _CachedColor.
		/// </summary>
		public Color color
		{
			get
			{
				return _Color;
			}
			set
			{
				_Color = value;
			}
		}
		
		/// <summary>
		/// Setting a new value pushes it to every non-null chunk at once. Unlike tileSet, this
		/// setter records no undo.
		/// </summary>
		public int sortingLayerID
		{
			get
			{
				return _SortingLayerID;
			}
			set
			{
				if (_SortingLayerID != value)
				{
					_SortingLayerID = value;
					var chunkCount = _Chunks.Count;
					for (int chunkIndex = 0; chunkIndex < chunkCount; chunkIndex++)
					{
						var chunk = _Chunks[chunkIndex];
						if (chunk != null)
							chunk.sortingLayerID = _SortingLayerID;
					}
				}
			}
		}
		
		/// <summary>
		/// Same propagation as sortingLayerID, applied to each chunk's sortingOrder.
		/// </summary>
		public int sortingOrder
		{
			get
			{
				return _SortingOrder;
			}
			set
			{
				if (_SortingOrder != value)
				{
					_SortingOrder = value;
					var chunkCount = _Chunks.Count;
					for (int chunkIndex = 0; chunkIndex < chunkCount; chunkIndex++)
					{
						var chunk = _Chunks[chunkIndex];
						if (chunk != null)
							chunk.sortingOrder = _SortingOrder;
					}
				}
			}
		}
		
		/// <summary>
		/// Rebuilds the map from every chunk's cells when it is null or flagged. Dictionary.Add
		/// throws ArgumentException if two cells share a position, so chunks must never hold two
		/// cells at one position.
		/// </summary>
		Dictionary<Point2, Cell> cellDic
		{
			get
			{
				if (_CellDic == null || _ChangedCellDic)
				{
					_CellDic = new Dictionary<Point2, Cell>();
					var chunkCount = _Chunks.Count;
					for (int chunkIndex = 0; chunkIndex < chunkCount; chunkIndex++)
					{
						var chunk = _Chunks[chunkIndex];
						
						var cellCount = chunk.cellCount;
						for (int cellIndex = 0; cellIndex < cellCount; cellIndex++)
						{
							var cell = chunk.GetCell(cellIndex);
							_CellDic.Add(cell.position, cell);
						}
					}
					_ChangedCellDic = false;
				}
				
				return _CellDic;
			}
		}
		
		/// <summary>
		/// Maps only cells that have a collider. Cells whose collider lives in a shared map
		/// collider, or that have none, are not listed.
		/// </summary>
		Dictionary<Collider2D, Cell> colliderCellDic
		{
			get
			{
				if (_ColliderCellDic == null)
				{
					_ColliderCellDic = new Dictionary<Collider2D, Cell>();
					
					var chunkCount = _Chunks.Count;
					for (int chunkIndex = 0; chunkIndex < chunkCount; chunkIndex++)
					{
						var chunk = _Chunks[chunkIndex];
						
						var cellCount = chunk.cellCount;
						for (int cellIndex = 0; cellIndex < cellCount; cellIndex++)
						{
							var cell = chunk.GetCell(cellIndex);
							if (cell.collider != null)
								_ColliderCellDic.Add(cell.collider, cell);
						}
					}
				}
				
				return _ColliderCellDic;
			}
		}
		
		/// <summary>
		/// Indexes the chunks by their chunk position. Add throws if two chunks report the same
		/// position.
		/// </summary>
		Dictionary<Point2, Chunk> chunkDic
		{
			get
			{
				if (_ChunkDic == null)
				{
					_ChunkDic = new Dictionary<Point2, Chunk>();
					var chunkCount = _Chunks.Count;
					for (int chunkIndex = 0; chunkIndex < chunkCount; chunkIndex++)
					{
						var chunk = _Chunks[chunkIndex];
						
						_ChunkDic.Add(chunk.position, chunk);
					}
				}
				
				return _ChunkDic;
			}
		}
		
		/// <summary>
		/// Target of the migration loop in UpdateSerialize. Data saved at version 0 passes through
		/// 200 and then reaches 210.
		/// </summary>
		const int kCurrentSerializeVersion = 210;
		
		[SerializeField, HideInInspector]
		int _SerializeVersion;
		
		/// <summary>
		/// Registry of every map between its Awake and OnDestroy, shared by all instances. It also
		/// holds inactive and disabled maps, which GetMap, FindCell and FindCells skip.
		/// </summary>
		static List<Map> _Maps = new List<Map>();
		
		public static int mapCount
		{
			get
			{
				return _Maps.Count;
			}
		}
		
		/// <summary>
		/// Returns null for a map that is inactive in the hierarchy or disabled, so callers that
		/// loop from 0 to mapCount - 1 must skip nulls. An index out of range throws.
		/// </summary>
		public static Map GetMap(int index)
		{
			var map = _Maps[index];
			if (map.gameObject.activeInHierarchy == false || map.enabled == false)
				return null;
			
			return map;
		}
		
		/// <summary>
		/// Steps _SerializeVersion forward one case at a time until it equals the current version.
		/// Each case sets the next version before it breaks, so a version-0 map runs both steps in
		/// a single call.
		/// </summary>
		void UpdateSerialize()
		{
			while (_SerializeVersion != kCurrentSerializeVersion)
			{
				switch (_SerializeVersion)
				{
					// Version 0 cells get only their map reference back and are reattached to the
					// tile set. SetDirty(false) then drops the lookups without repainting, because
					// the cells are moved into chunks in the next step.
					case 0:
						var cellCount = _Cells.Count;
						for (int index = 0; index < cellCount; index++)
						{
							var cell = _Cells[index];
							cell.map = this;
							_TileSet.ReattachCell(cell);
						}
						if (_DummyRenderer)
						{
							DestroyImmediate(_DummyRenderer, true);
							_DummyRenderer = null;
						}
						
						SetDirty(false);
						
						_SerializeVersion = 200;
						break;
					
					// Adds every flat cell to its chunk, creating chunks that do not exist yet,
					// then empties _Cells so that the move happens only once.
					case 200:
						cellCount = _Cells.Count;
						for (int index = 0; index < cellCount; index++)
						{
							var cell = _Cells[index];
							// A chunk missing at the cell's position is created.
							var chunk = GetChunk(cell) ?? AddChunk(Chunk.CellToChunkPos(cell));
							chunk.AddCell(cell);
						}
						
						_Cells.Clear();
						
						_SerializeVersion = kCurrentSerializeVersion;
						break;
				}
			}
			
			// Runs even when no migration step ran, so every Start marks the component dirty.
			ComponentUtility.SetDirty(this);
		}
		
		/// <summary>
		/// Gives every cell and stamp the current tile set's data, then sets both global dirty
		/// flags so the next LateUpdate rebuilds every chunk mesh and every map collider.
		/// </summary>
		void ChangedTileSet()
		{
			var chunkCount = _Chunks.Count;
			for (int chunkIndex = 0; chunkIndex < chunkCount; chunkIndex++)
			{
				var chunk = _Chunks[chunkIndex];
				var cellCount = chunk.cellCount;
				for (int cellIndex = 0; cellIndex < cellCount; cellIndex++)
				{
					var cell = chunk.GetCell(cellIndex);
					_TileSet.ReattachCell(cell);
				}
			}
			
			var stampCount = _Stamps.Count;
			for (int stampIndex = 0; stampIndex < stampCount; stampIndex++)
			{
				var stamp = _Stamps[stampIndex];
				_TileSet.ReattachStamp(stamp);
			}
			
			_DirtyChunk = true;
			_DirtyMapCollider = true;
			
			ComponentUtility.SetDirty(this);
		}
		
		/// <summary>
		/// Registers the map for the static lookups. It also seeds _CachedColor from the material,
		/// so the first Repaint sends no property block unless the tint actually changes the
		/// colour.
		/// </summary>
		void Awake()
		{
			_Maps.Add(this);
			
			if (_TileSet != null && _TileSet.material != null)
			{
				PropertyInitialize();
				_CachedColor = _TileSet.material.GetColor(s_ColorID);
			}
		}
		
		/// <summary>
		/// Migration runs first because it can create chunks, and those chunks need their hide
		/// flags updated in the loop that follows.
		/// </summary>
		void Start()
		{
			UpdateSerialize();
			
			var chunkCount = _Chunks.Count;
			for (int index = 0; index < chunkCount; index++)
			{
				var chunk = _Chunks[index];
				if (chunk == null)
					continue;
				
				chunk.UpdateHideFlags();
			}
			
			foreach (var mapCollider in _MapColliders)
			{
				if (mapCollider == null)
					continue;
				mapCollider.UpdateHideFlags();
			}
		}
		
		/// <summary>
		/// One hit from FindCell or FindCells: the map and the cell found at the queried point.
		/// </summary>
		public class CellResult
		{
			public Map map;
			public Cell cell;
		}
		
        /// <summary>
        /// Returns the first hit in registration order among active, enabled maps, or null when no
        /// map has a cell at that point. When maps overlap, the earliest registered one wins.
        /// </summary>
        public static CellResult FindCell(Vector3 worldPos)
        {
			var mapCount = _Maps.Count;
			for (int index = 0; index < mapCount; index++)
			{
				var map = _Maps[index];
				
				if (map.gameObject.activeInHierarchy == false || map.enabled == false)
					continue;
				
				var cell = map.GetCellFromWorldPos(worldPos);
				if (cell != null)
				{
					var result = new CellResult();
					result.map = map;
					result.cell = cell;
					return result;
				}
			}
			
			return null;
        }
		
        /// <summary>
        /// Collects a hit from every active, enabled map that has a cell at the point. Returns an
        /// empty array, not null, when there is none.
        /// </summary>
        public static CellResult[] FindCells(Vector3 worldPos)
        {
			var results = new List<CellResult>();
			
			var mapCount = _Maps.Count;
			for (int index = 0; index < mapCount; index++)
			{
				var map = _Maps[index];
				
				if (map.gameObject.activeInHierarchy == false || map.enabled == false)
					continue;
				
				var cell = map.GetCellFromWorldPos(worldPos);
				if (cell != null)
				{
					var result = new CellResult();
					result.map = map;
					result.cell = cell;
					results.Add(result);
				}
			}
			
			return results.ToArray();
        }
		
		/// <summary>
		/// Half-open bounds check. With a width of 16, x from 0 to 15 passes and x = 16 fails.
		/// </summary>
		bool IsCellContains(Point2 pos)
		{
			return 0 <= pos.x && pos.x < _Width && 0 <= pos.y && pos.y < _Height;
		}
		
		/// <summary>
		/// Reads through cellDic, so the first call after a SetDirty or a grid reshape rebuilds the
		/// whole position lookup.
		/// </summary>
		public Cell GetCell(Point2 pos)
		{
			Cell cell;
			if (cellDic.TryGetValue(pos, out cell))
				return cell;
			
			return null;
		}
		
		/// <summary>
		/// Converts the world point into map space, floors it to a cell, and looks that cell up.
		/// For example, the local point (2.7, -0.2) floors to (2, -1), which holds no cell, so the
		/// result is null.
		/// </summary>
		public Cell GetCellFromWorldPos(Vector3 worldPos)
		{
			return GetCell(WorldPointToMapPoint(worldPos));
		}
		
		/// <summary>
		/// Finds only cells that hold their own collider. A collider that belongs to a shared map
		/// collider returns null.
		/// </summary>
		public Cell GetCellFromCollider(Collider2D collider)
		{
			Cell cell;
			if (colliderCellDic.TryGetValue(collider, out cell))
				return cell;
			
			return null;
		}
		
		public Tile GetTile(Point2 pos)
		{
			var cell = GetCell(pos);
			if (cell != null)
				return cell.tile;
			else
				return null;
		}
		
		/// <summary>
		/// Creates the chunk, records undo, and adds it to the list. It updates _ChunkDic only if
		/// the map is already built; if not, the next read of chunkDic rebuilds it from _Chunks,
		/// which already includes the new chunk.
		/// </summary>
		Chunk AddChunk(Point2 pos)
		{
			var chunk = Chunk.Create(this, pos);
			
			ComponentUtility.RegisterCompleteObjectUndo(this, "Create Chunk");
			_Chunks.Add(chunk);
			ComponentUtility.SetDirty(this);
			
			if (_ChunkDic != null)
				_ChunkDic.Add(pos, chunk);
			
			return chunk;
		}
		
		/// <summary>
		/// Returns null when no chunk exists at that chunk position. The first call after SetDirty
		/// rebuilds chunkDic.
		/// </summary>
		Chunk GetChunk(Point2 pos)
		{
			Chunk chunk;
			if (chunkDic.TryGetValue(pos, out chunk))
				return chunk;

			return null;
		}
		
		Chunk GetChunk(Cell cell)
		{
			return GetChunk(Chunk.CellToChunkPos(cell));
		}
		
		/// <summary>
		/// One unit per cell. The result is the cell's lower-left corner in the map's local space,
		/// with z set to 0.
		/// </summary>
		public Vector3 MapPointToLocalPoint(Point2 pos)
		{
			return new Vector3(pos.x, pos.y);
		}
		
		public Vector3 MapPointToWorldPoint(Point2 pos)
		{
			return transform.TransformPoint(MapPointToLocalPoint(pos));
		}
		
		/// <summary>
		/// Floors each axis, so negative fractions round down. For example, (-0.5, 3.9) becomes
		/// (-1, 3).
		/// </summary>
		public Point2 LocalPointToMapPoint(Vector3 localPos)
		{
			return new Point2(Mathf.FloorToInt(localPos.x), Mathf.FloorToInt(localPos.y));
		}
		
		public Point2 WorldPointToMapPoint(Vector3 worldPos)
		{
			return LocalPointToMapPoint(transform.InverseTransformPoint(worldPos));
		}
		
		/// <summary>
		/// Intersects the ray with the map's plane, which passes through the transform's position
		/// and faces transform.forward. Returns false when the ray misses the plane or hits it
		/// outside the grid, and sets pos to (0, 0) when it misses the plane.
		/// </summary>
		public bool RayToPoint(Ray ray, out Point2 pos)
		{
			var plane = new Plane(transform.forward, transform.position);
			
			float distance = 0f;
			if (plane.Raycast(ray, out distance))
			{
				var point = ray.GetPoint(distance);
				pos = WorldPointToMapPoint(point);
				return IsCellContains(pos);
			}
			
			pos = new Point2();
			return false;
		}
		
		/// <summary>
		/// On a plane hit, localPos receives the unfloored local hit point, z dropped, even when
		/// that point lies outside the grid. On a miss, localPos keeps the value the caller passed
		/// in.
		/// </summary>
		public bool Raycast(Ray ray, ref Vector2 localPos)
		{
			var plane = new Plane(transform.forward, transform.position);
			
			float distance = 0f;
			if (plane.Raycast(ray, out distance))
			{
				var point = ray.GetPoint(distance);
				localPos = transform.InverseTransformPoint(point);
				var pos = LocalPointToMapPoint(localPos);
				return IsCellContains(pos);
			}
			
			return false;
		}
		
		/// <summary>
		/// One cell and the offset to add to its position, queued for MoveCells.
		/// </summary>
		struct MoveCell
		{
			public Cell cell;
			public Point2 offset;
			
			public MoveCell(Cell cell, Point2 offset)
			{
				this.cell = cell;
				this.offset = offset;
			}
		}
		
		/// <summary>
		/// Moves cells in two passes. First every queued cell leaves its chunk and any map
		/// collider; only then are positions changed and cells added to their new chunks. With one
		/// pass, a cell could land in a chunk before a cell queued later had left it. _CellDic is
		/// not updated here, so callers set _ChangedCellDic afterwards.
		/// </summary>
		void MoveCells(List<MoveCell> moveCells)
		{
			var moveCellCount = moveCells.Count;
			
			for (int moveCellIndex = 0; moveCellIndex < moveCellCount; moveCellIndex++)
			{
				var moveCell = moveCells[moveCellIndex];
				var cell = moveCell.cell;
				var chunk = GetChunk(cell);
				
				chunk.RemoveCell(cell);
				
				var mapCollider = GetMapCollider(cell);
				if (mapCollider != null)
					mapCollider.RemoveCell(cell);
			}
			
			for (int moveCellIndex = 0; moveCellIndex < moveCellCount; moveCellIndex++)
			{
				var moveCell = moveCells[moveCellIndex];
				var cell = moveCell.cell;
				var offset = moveCell.offset;
				
				// A cell object that moves with the cell is kept at the same map position as the
				// cell.
				cell.position += offset;
				if (cell.cellObject != null)
					cell.cellObject.position = cell.position;

				// The destination chunk is looked up by the new position and created when missing.
				// UpdateCollider then builds the collider again at the new spot.
				var chunkPos = Chunk.CellToChunkPos(cell);
				var chunk = GetChunk(chunkPos);
				if (chunk == null)
					chunk = AddChunk(chunkPos);
				
				chunk.AddCell(cell);
				
				UpdateCollider(cell);
			}
		}
		
		/// <summary>
		/// Destroys chunks and map colliders that no longer hold cells. Both loops run backwards,
		/// so List.Remove never shifts an entry that has not been visited yet.
		/// </summary>
		void RemoveUnusedSubComponent()
		{
			ComponentUtility.RegisterCompleteObjectUndo(this, "Resize");
			
			var chunkCount = _Chunks.Count;
			for (int chunkIndex = chunkCount-1; chunkIndex >= 0; chunkIndex--)
			{
				var chunk = _Chunks[chunkIndex];
				if (chunk == null)
					continue;
				
				if (!chunk.hasCells)
				{
					var pos = chunk.position;
					if (_Chunks.Remove(chunk))
						chunk.Destroy();
					
					if (_ChunkDic != null)
						_ChunkDic.Remove(pos);
				}
			}
			
			var mapColliderCount = _MapColliders.Count;
			for (int colliderIndex = mapColliderCount-1; colliderIndex >= 0; colliderIndex--)
			{
				var collider = _MapColliders[colliderIndex];
				if (collider == null)
					continue;
				
				if (!collider.hasCells)
				{
					if (_MapColliders.Remove(collider))
						collider.Destroy();
				}
			}
			
			ComponentUtility.SetDirty(this);
		}
		
		/// <summary>
		/// Does nothing when the size is unchanged. Otherwise it works out one offset for all cells
		/// from the pivots, drops cells that would fall outside the new bounds, shifts the rest,
		/// and then removes containers that became empty.
		/// </summary>
		public void Resize(int width, int height, HorizontalPivot horizontalPivot, VerticalPivot verticalPivot)
		{
			if (_Width == width && _Height == height)
				return;
			
			RegisterComplete("Resize");

			// Integer division truncates toward zero. For example, growing the width from 10 to 14
			// with Center gives x + 2 and with Right gives x + 4; shrinking it from 14 to 11 with
			// Center gives (11 - 14) / 2 = -1.
			var offsetPos = Point2.zero;
			
			switch (horizontalPivot)
			{
				case HorizontalPivot.Left:
					offsetPos.x = 0;
					break;
				case HorizontalPivot.Center:
					offsetPos.x = (width - _Width) / 2;
					break;
				case HorizontalPivot.Right:
					offsetPos.x = width - _Width;
					break;
			}
			
			switch (verticalPivot)
			{
				case VerticalPivot.Top:
					offsetPos.y = height - _Height;
					break;
				case VerticalPivot.Center:
					offsetPos.y = (height - _Height) / 2;
					break;
				case VerticalPivot.Bottom:
					offsetPos.y = 0;
					break;
			}
			
			var moveCells = new List<MoveCell>();
			var cells = GetCells();
			
			var cellCount = cells.Count;
			for (int cellIndex = 0; cellIndex < cellCount; cellIndex++)
			{
				var cell = cells[cellIndex];
				
				// A cell is tested at its shifted position. If it would land outside the new
				// bounds it is removed without auto-tiling; if the offset is zero it stays where
				// it is.
				if ((cell.position + offsetPos).IsInsideRect(0, 0, width, height))
				{
					if (offsetPos.x != 0 || offsetPos.y != 0)
						moveCells.Add(new MoveCell(cell, offsetPos));
				}
				else
				{
					RemoveTile(cell, false);
				}
			}
			
			MoveCells(moveCells);
			
			ComponentUtility.RecordObject(this, "Resize");

			_Width = width;
			_Height = height;
			// Cells removed above were already taken out of _CellDic by RemoveTile. A rebuild is
			// needed only when positions actually shifted.
			_ChangedCellDic = (offsetPos.x != 0 || offsetPos.y != 0);
			
			ComponentUtility.SetDirty(this);
			
			RemoveUnusedSubComponent();
		}
		
		/// <summary>
		/// Opens size.x columns and size.y rows after pos, growing the map by the same amount. For
		/// example, pos.x = 5 and size.x = 2 move every cell with x &gt; 5 right by 2. A negative
		/// size inserts on the other side: size.x = -2 turns pos.x into 4 and size.x into 2, so
		/// column 5 also moves.
		/// </summary>
		public void  InsertCell(Point2 pos, Point2 size)
		{
			if (size.x < 0)
			{
				pos.x--;
				size.x = -size.x;
			}
			if (size.y < 0)
			{
				pos.y--;
				size.y = -size.y;
			}
			
			RegisterComplete("Insert Cell");

			_Width += size.x;
			_Height += size.y;
			
			var moveCells = new List<MoveCell>();
			var cells = GetCells();
			
			var cellCount = cells.Count;
			for (int cellIndex = 0; cellIndex < cellCount; cellIndex++)
			{
				var cell = cells[cellIndex];
				var offsetPos = Point2.zero;
				
				// Each axis is tested separately, so a cell past pos on both axes moves diagonally
				// by (size.x, size.y).
				if (pos.x < cell.position.x)
					offsetPos.x = size.x;
				if (pos.y < cell.position.y)
					offsetPos.y = size.y;
				
				if (offsetPos.x != 0 || offsetPos.y != 0)
					moveCells.Add(new MoveCell(cell, offsetPos));
			}
			
			MoveCells(moveCells);
			
			_ChangedCellDic = (size.x != 0 || size.y != 0);
			
			ComponentUtility.SetDirty(this);
			
			RemoveUnusedSubComponent();
		}
		
		/// <summary>
		/// Deletes size.x columns and size.y rows next to pos, then closes the gap. For example,
		/// pos.x = 3 and size.x = 2 remove columns 4 and 5, and cells from x = 6 upward move left
		/// by 2. A negative size removes columns on the lower side: size.x = -2 turns pos.x into 2
		/// and removes columns 1 and 2.
		/// </summary>
		public void  RemoveCell(Point2 pos, Point2 size)
		{
			RegisterComplete("Remove Cell");
			var removePos = pos;
			if (size.x < 0)
			{
				pos.x--;
				removePos.x += size.x;
				size.x = -size.x;
			}
			else
			{
				removePos.x++;
			}
			
			if (size.y < 0)
			{
				pos.y--;
				removePos.y += size.y;
				size.y = -size.y;
			}
			else
			{
				removePos.y++;
			}
			
			// Clamps the removed range to the grid. For example, with _Width = 10, removePos.x = 8
			// and size.x = 5, size.x becomes 2, and the width later shrinks by that clamped
			// amount.
			if (removePos.x + size.x > _Width)
				size.x = _Width - removePos.x;
			if (removePos.x < 0)
			{
				size.x += removePos.x;
				removePos.x = 0;
			}
			
			if (removePos.y + size.y > _Height)
				size.y = _Height - removePos.y;
			if (removePos.y < 0)
			{
				size.y += removePos.y;
				removePos.y = 0;
			}
			
			ComponentUtility.RecordObject(this, "Remove Cell");

			var cellCount = this.cellCount;
			// Iterates backwards by flat index. Removing a cell, or an emptied chunk, shifts only
			// cells later in flat order, so the indices still to visit stay valid.
			for (int cellIndex = cellCount-1; cellIndex >= 0; cellIndex--)
			{
				var cell = GetCell(cellIndex);
				// A cell is removed when it lies in a removed column or in a removed row. A zero
				// size on an axis gives an empty range, so nothing on that axis is removed.
				if ((removePos.x <= cell.position.x && cell.position.x < removePos.x + size.x) ||
					(removePos.y <= cell.position.y && cell.position.y < removePos.y + size.y))
					RemoveTile(cell, false);
			}
				
			ComponentUtility.RecordObject(this, "Remove Cell");
			var moveCells = new List<MoveCell>();
			var cells = GetCells();
			
			cellCount = cells.Count;
			for (int cellIndex = 0; cellIndex < cellCount; cellIndex++)
			{
				var cell = cells[cellIndex];
				var offsetPos = Point2.zero;
				
				// After the removals, every cell past pos moves back by the clamped size, which
				// closes the gap left by the removed range.
				if (pos.x < cell.position.x)
					offsetPos.x = size.x;
				if (pos.y < cell.position.y)
					offsetPos.y = size.y;
				
				if (offsetPos.x != 0 || offsetPos.y != 0)
					moveCells.Add(new MoveCell(cell, -offsetPos));
			}
			
			MoveCells(moveCells);
			
			ComponentUtility.RecordObject(this, "Remove Cell");

			_Width -= size.x;
			_Height -= size.y;
			
			_ChangedCellDic = (size.x != 0 || size.y != 0);
			
			ComponentUtility.SetDirty(this);
			
			RemoveUnusedSubComponent();
		}
		
		/// <summary>
		/// Remainder that is never negative, for a positive b. For example, Mod(-1, 3) is 2 and
		/// Mod(5, 3) is 2. A b of zero throws DivideByZeroException.
		/// </summary>
		int Mod(int a, int b)
		{
			var remainder = a % b;
			if (remainder < 0)
				return b + remainder;
			return remainder;
		}
		
        /// <summary>
        /// Places or updates the tile at one cell and returns true when the tile, tile offset,
        /// parts or chunk changed. It creates the chunk and cell when they are missing, syncs the
        /// cell object with isCreateCellObject, and always updates the cell's collider. When
        /// changeParts is set it either runs auto-tiling on the cell and its eight neighbours or
        /// writes partsID directly. Positions outside the grid return false at once.
        /// </summary>
        public bool PutTile(Point2 pos, Tile tile, int partsID, Point2 tilePos, bool autoTiling, bool changeParts, bool isCreateCellObject)
        {
            using (new ProfilerScope("PutTile"))
            {
                bool dirty = false;
                using (new ProfilerScope("IsCellContains"))
                {
                    if (!IsCellContains(pos))
                        return false;
                }

                var chunkPos = Chunk.CellPosToChunkPos(pos);
                var chunk = GetChunk(chunkPos);
                if (chunk == null)
                {
                    chunk = AddChunk(chunkPos);
                    dirty = true;
                }

                // GetCell has just confirmed that the position holds no cell, so adding the new
                // cell to _CellDic keeps the lookup current without a rebuild.
                var cell = GetCell(pos);
                if (cell == null)
                {
                    using (new ProfilerScope("new Cell"))
                    {
                        cell = new Cell(this, pos, tile);
                        chunk.AddCell(cell);

                        if (_CellDic != null)
                            _CellDic.Add(cell.position, cell);
                    }
                    dirty = true;
                }
                else if (cell.tile != tile)
                {
                    using (new ProfilerScope("Change Cell"))
                    {
                        ComponentUtility.RecordObject(chunk, "Put Tile");
                        cell.tile = tile;
                        // Also fills the legacy index field, with 0 for an empty tile.
                        cell.tileIDObsolete = (tile != null ? tile.tileSet.IndexOfTile(tile) : 0);
                        ComponentUtility.SetDirty(chunk);
                        dirty = true;
                    }
                }

                // Only rectangle tiles use the offset, wrapped into the tile's size. For example,
                // a tile 3 wide and 2 high with tilePos (4, -1) gives (1, 1). Any other tile type,
                // or a null tile, gives (0, 0).
                var tileOffsetPos = (tile != null && tile.type == Tile.Type.Rectangle ? new Point2(Mod(tilePos.x, tile.width), Mod(tilePos.y, tile.height)) : Point2.zero);
                if (cell.tilePos != tileOffsetPos)
                {
                    using (new ProfilerScope("Change Cell Tile Pos"))
                    {
                        ComponentUtility.RecordObject(chunk, "Put Tile");
                        cell.tilePos = tileOffsetPos;
                        ComponentUtility.SetDirty(chunk);
                        dirty = true;
                    }
                }

                // Creating or destroying the cell object does not set the return flag, but the
                // UpdateCollider call below then moves the collider onto the object or off it.
                if (isCreateCellObject && cell.cellObject == null)
                {
                    using (new ProfilerScope("Create CellObject"))
                    {
                        var cellObject = CellObject.Create(this, cell.position);
                        ComponentUtility.RecordObject(chunk, "Put Tile");
                        cell.cellObject = cellObject;
                        ComponentUtility.SetDirty(chunk);
                    }
                }
                else if (!isCreateCellObject && cell.cellObject != null)
                {
                    using (new ProfilerScope("Destroy CellObject"))
                    {
                        var cellObject = cell.cellObject;
                        ComponentUtility.RecordObject(chunk, "Put Tile");
                        cell.cellObject = null;
                        cellObject.Destroy();
                        ComponentUtility.SetDirty(chunk);
                    }
                }

                UpdateCollider(cell);

                if (changeParts)
                {
                    if (autoTiling)
                    {
                        using (new ProfilerScope("Auto Tiling"))
                        {
                            // The cell itself goes first and each of its eight neighbours after
                            // it, because a neighbour's parts depend on this cell's new tile.
                            if (GenerateIndices(cell))
                                dirty = true;

                            for (int x = -1; x <= 1; x++)
                            {
                                for (int y = -1; y <= 1; y++)
                                {
                                    if (x == 0 && y == 0)
                                        continue;
                                    var autoTilingCell = GetCell(pos + new Point2(x, y));
                                    if (autoTilingCell != null)
                                    {
                                        if (GenerateIndices(autoTilingCell))
                                            dirty = true;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if (cell.partsID != partsID)
                        {
                            using (new ProfilerScope("Change Parts ID"))
                            {
                                ComponentUtility.RecordObject(chunk, "Put Tile");
                                cell.partsID = partsID;
                                ComponentUtility.SetDirty(chunk);
                                dirty = true;
                            }
                        }
                    }
                }

                if (dirty)
                    chunk.dirty = true;

                return dirty;
            }
        }
		
        /// <summary>
        /// Puts the tile over a width by height rectangle from pos, skipping cells outside the
        /// grid. Row y receives tilePos.y = height - y - 1, so for a height of 3 the bottom row
        /// gets 2 and the top row gets 0, which anchors rectangle tiles at the top left. With
        /// auto-tiling on, no parts are written per cell; one UpdateAutoTiles pass then covers
        /// every filled cell and its outer ring.
        /// </summary>
        public bool FillTile(Point2 pos, int width, int height, Tile tile, int partsID, bool autoTiling, bool isCreateCellObject)
        {
            using (new ProfilerScope("FillTile"))
            {
                var dirty = false;

                if (_FilledCells != null)
                {
                    _FilledCells.Clear();
                }
                else
                {
                    _FilledCells = new HashSet<Point2>();
                }

                for (int x = 0; x < width; x++)
                {
                    for (int y = 0; y < height; y++)
                    {
                        var tilePos = new Point2(x, height - y - 1);
                        var fillPos = pos + new Point2(x, y);
                        if (IsCellContains(fillPos))
                        {
                            // With auto-tiling on, every cell inside the grid is recorded and
                            // counts as a change, even when PutTile changed nothing, because its
                            // parts are recomputed later.
                            if (PutTile(fillPos, tile, partsID, tilePos, false, !autoTiling, isCreateCellObject) || autoTiling)
                            {
                                _FilledCells.Add(fillPos);
                                dirty = true;
                            }
                        }
                    }
                }

                if (autoTiling && UpdateAutoTiles(_FilledCells))
                    dirty = true;

                return dirty;
            }
        }

        /// <summary>
        /// Only collects the in-bounds positions and their tile offsets, using the same row flip as
        /// FillTile, into a work object. No tile changes until that object runs.
        /// </summary>
        public Async FillTileAsync(Point2 pos, int width, int height, Tile tile, int partsID, bool autoTiling, bool isCreateCellObject)
        {
            using (new ProfilerScope("FillTileAsync"))
            {
                var async = new PutTileAsync(this, tile, partsID, autoTiling, isCreateCellObject, "Fill Tile", "Fill Tile");
                for (int x = 0; x < width; x++)
                {
                    for (int y = 0; y < height; y++)
                    {
                        var tilePos = new Point2(x, height - y - 1);
                        var fillPos = pos + new Point2(x, y);
                        if (IsCellContains(fillPos))
                            async.Add(fillPos, tilePos);
                    }
                }

                return async;
            }
        }
		
		/// <summary>
		/// Copies the tiles, offsets and parts of a rectangle into a new stamp whose cell positions
		/// are relative to pos. Width and height are clamped to the right and top edges; for
		/// example, with _Width = 16, pos.x = 14 and width = 5 the stamp is 2 wide. When the area
		/// holds no cells, it returns null and adds nothing to _Stamps.
		/// </summary>
		public Stamp CreateStamp(Point2 pos, int width, int height)
		{
			var stamp = new Stamp();
			stamp.map = this;
			stamp.width = Mathf.Min(width, _Width - pos.x);
			stamp.height = Mathf.Min(height, _Height - pos.y);
			
			for (int x = 0; x < stamp.width; x++)
			{
				for (int y = 0; y < stamp.height; y++)
				{
					var stampPos = new Point2(x, y);
					var cell = GetCell(pos + stampPos);
					
					if (cell != null)
					{
						var stampCell = new Stamp.Cell();
						stampCell.position = stampPos;
						stampCell.tile = cell.tile;
						stampCell.tilePos = cell.tilePos;
						stampCell.partsID = cell.partsID;
						
						stamp.cells.Add(stampCell);
					}
				}
			}
			
			if (stamp.cells.Count == 0)
				return null;
			
			ComponentUtility.RegisterCompleteObjectUndo(this, "Add Stamp");
			_Stamps.Add(stamp);
			ComponentUtility.SetDirty(this);
			
			return stamp;
		}
		
		public void RemoveStamp(Stamp stamp)
		{
			ComponentUtility.RegisterCompleteObjectUndo(this, "Remove Stamp");
			_Stamps.Remove(stamp);
			ComponentUtility.SetDirty(this);
		}
		
        /// <summary>
        /// Puts each stamp cell at pos plus its offset and keeps the stamp's stored parts. When
        /// auto-tiling is on, only the cells around the stamp are recomputed, so the stamp's own
        /// parts stay as they were captured.
        /// </summary>
        public bool PutStamp(Point2 pos, Stamp stamp, bool autoTiling, bool isCreateCellObject)
        {
            using (new ProfilerScope("PutStamp"))
            {
                var dirty = false;

                if (_FilledCells != null)
                {
                    _FilledCells.Clear();
                }
                else
                {
                    _FilledCells = new HashSet<Point2>();
                }

                var cellCount = stamp.cells.Count;

                for (int cellIndex = 0; cellIndex < cellCount; cellIndex++)
                {
                    var stampCell = stamp.cells[cellIndex];
                    var fillPos = pos + stampCell.position;
                    if (IsCellContains(fillPos))
                    {
                        if (PutTile(fillPos, stampCell.tile, stampCell.partsID, stampCell.tilePos, false, true, isCreateCellObject) || autoTiling)
                        {
                            _FilledCells.Add(fillPos);
                            dirty = true;
                        }
                    }
                }

                if (autoTiling && UpdateAutoTiles(_FilledCells, true))
                    dirty = true;

                return dirty;
            }
        }

        /// <summary>
        /// Scans row y from leftX to rightX for runs of cells that still hold _FillFirstTile and
        /// are not in _FilledCells. It pushes the rightmost cell of each run so the fill can
        /// continue from there. For example, the row A A B A with A as the first tile pushes (1, y)
        /// and then (3, y).
        /// </summary>
        void ScanLine(int leftX, int rightX, int y, Stack<Point2> stack)
        {
            var scan = new Point2(leftX, y);
            while (scan.x <= rightX)
            {
                while (scan.x <= rightX)
                {
                    if (!_FilledCells.Contains(scan) && GetTile(scan) == _FillFirstTile)
                        break;
                    scan.x++;
                }

                if (rightX < scan.x)
                    break;

                while (scan.x <= rightX)
                {
                    if (GetTile(scan) != _FillFirstTile)
                        break;
                    scan.x++;
                }

                stack.Push(new Point2(scan.x - 1, scan.y));
            }
        }

        /// <summary>
        /// Recomputes parts for every point, unless aroundOnly is set, and then once for each
        /// in-bounds neighbour that is not itself a point. This way a cell next to several points
        /// is updated only once. Every point must have a cell, because cell.position is read
        /// without a null check.
        /// </summary>
        public bool UpdateAutoTiles(HashSet<Point2> points, bool aroundOnly = false)
        {
            var dirty = false;
            var aroundCells = new HashSet<Point2>();
            foreach (var point in points)
            {
                var cell = GetCell(point);
                if (!aroundOnly && GenerateIndices(cell))
                    dirty = true;
                for (int x = -1; x <= 1; x++)
                {
                    for (int y = -1; y <= 1; y++)
                    {
                        if (x == 0 && y == 0)
                            continue;

                        var pos = cell.position + new Point2(x, y);
                        if (IsCellContains(pos) && !points.Contains(pos))
                            aroundCells.Add(pos);
                    }
                }
            }

            foreach (var point in aroundCells)
            {
                var cell = GetCell(point);
                if (cell != null && GenerateIndices(cell))
                    dirty = true;
            }

            return dirty;
        }

        /// <summary>
        /// Scratch state shared by the fill methods. BucketTile and BucketTileAsync set the first
        /// tile, and ScanLine reads both fields, so ScanLine works only inside one of those calls.
        /// _FillFirstTile can be null, and then an empty region is flood-filled through connected
        /// empty cells.
        /// </summary>
        Tile _FillFirstTile;
        HashSet<Point2> _FilledCells;

        /// <summary>
        /// Scanline flood fill. For each popped point it extends left and right while cells hold
        /// the starting tile, fills that span, and queues runs in the rows above and below through
        /// ScanLine. _FilledCells, not the tile values, stops points from being visited again, so
        /// filling a region with its own tile still ends.
        /// </summary>
        public bool BucketTile(Point2 pos, Tile tile, int partsID, bool autoTiling, bool isCreateCellObject)
        {
            using (new ProfilerScope("BucketTile"))
            {
                var dirty = false;

                _FillFirstTile = GetTile(pos);

                if (_FilledCells != null)
                {
                    _FilledCells.Clear();
                }
                else
                {
                    _FilledCells = new HashSet<Point2>();
                }

                var stack = new Stack<Point2>();
                stack.Push(pos);
                var leftPos = new Point2();
                var rightPos = new Point2();

                while (stack.Count > 0)
                {
                    var point = stack.Pop();
                    if (_FilledCells.Contains(point))
                        continue;

                    leftPos.x = point.x;
                    leftPos.y = point.y;
                    // Stops at column 0 or just after the first cell whose tile differs. The
                    // right-hand loop below does the same at _Width - 1.
                    while (1 <= leftPos.x)
                    {
                        leftPos.x--;
                        if (GetTile(leftPos) != _FillFirstTile)
                        {
                            leftPos.x++;
                            break;
                        }
                    }

                    rightPos.x = point.x;
                    rightPos.y = point.y;
                    while (rightPos.x < _Width - 1)
                    {
                        rightPos.x++;
                        if (GetTile(rightPos) != _FillFirstTile)
                        {
                            rightPos.x--;
                            break;
                        }
                    }

                    for (int x = leftPos.x; x <= rightPos.x; x++)
                    {
                        var fillPos = new Point2(x, point.y);
                        // The tile offset is measured from the start point with y negated. For
                        // example, starting at (5, 5), the cell (7, 4) gets (2, 1), which PutTile
                        // wraps into rectangle tiles.
                        var tilePos = fillPos - pos;
                        tilePos.y = -tilePos.y;

                        // The cell is marked filled before PutTile runs. That way, a span reached
                        // again from another row is skipped even when its tile still equals the
                        // starting tile.
                        _FilledCells.Add(fillPos);
                        if (PutTile(fillPos, tile, partsID, tilePos, false, !autoTiling, isCreateCellObject) || autoTiling)
                        {
                            dirty = true;
                        }
                    }

                    if (point.y + 1 < _Height)
                        ScanLine(leftPos.x, rightPos.x, point.y + 1, stack);
                    if (0 <= point.y - 1)
                        ScanLine(leftPos.x, rightPos.x, point.y - 1, stack);
                }

                if (autoTiling && UpdateAutoTiles(_FilledCells))
                    dirty = true;

                return dirty;
            }
        }
		
        /// <summary>
        /// Same scanline walk as BucketTile, but it only queues positions into a work object.
        /// Because no tile changes during the walk, _FilledCells alone keeps the walk from
        /// returning to a cell.
        /// </summary>
        public Async BucketTileAsync(Point2 pos, Tile tile, int partsID, bool autoTiling, bool isCreateCellObject)
        {
            using (new ProfilerScope("BucketTileAsync"))
            {
                var async = new PutTileAsync(this, tile, partsID, autoTiling, isCreateCellObject, "Bucket Tile", "Bucket Tile");

                _FillFirstTile = GetTile(pos);

                if (_FilledCells != null)
                {
                    _FilledCells.Clear();
                }
                else
                {
                    _FilledCells = new HashSet<Point2>();
                }

                var stack = new Stack<Point2>();
                stack.Push(pos);
                var leftPos = new Point2();
                var rightPos = new Point2();

                while (stack.Count > 0)
                {
                    var point = stack.Pop();
                    if (_FilledCells.Contains(point))
                        continue;

                    leftPos.x = point.x;
                    leftPos.y = point.y;
                    while (1 <= leftPos.x)
                    {
                        leftPos.x--;
                        if (GetTile(leftPos) != _FillFirstTile)
                        {
                            leftPos.x++;
                            break;
                        }
                    }

                    rightPos.x = point.x;
                    rightPos.y = point.y;
                    while (rightPos.x < _Width - 1)
                    {
                        rightPos.x++;
                        if (GetTile(rightPos) != _FillFirstTile)
                        {
                            rightPos.x--;
                            break;
                        }
                    }

                    for (int x = leftPos.x; x <= rightPos.x; x++)
                    {
                        var fillPos = new Point2(x, point.y);
                        var tilePos = fillPos - pos;
                        tilePos.y = -tilePos.y;

                        if (IsCellContains(fillPos))
                        {
                            async.Add(fillPos, tilePos);
                            _FilledCells.Add(fillPos);
                        }
                    }

                    if (point.y + 1 < _Height)
                        ScanLine(leftPos.x, rightPos.x, point.y + 1, stack);
                    if (0 <= point.y - 1)
                        ScanLine(leftPos.x, rightPos.x, point.y - 1, stack);
                }

                return async;
            }
        }
		
        /// <summary>
        /// Returns false only for a null cell; any other cell returns true. It destroys the cell,
        /// removes it from its chunk and destroys the chunk if it is left empty, then removes the
        /// cell's collider whichever way the cell holds it. Finally it drops the cell from _CellDic
        /// and, when asked, recomputes its eight neighbours.
        /// </summary>
        public bool RemoveTile(Cell cell, bool autoTiling)
        {
            using (new ProfilerScope("RemoveTile"))
            {
                if (cell == null)
                    return false;

                cell.Destroy();
                using (new ProfilerScope("RemoveCell from Chunk"))
                {
                    var chunkPos = Chunk.CellToChunkPos(cell);
                    var chunk = GetChunk(chunkPos);
                    if (chunk != null)
                    {
                        chunk.RemoveCell(cell);

                        if (!chunk.hasCells)
                        {
                            using (new ProfilerScope("Destroy empty Chunk"))
                            {
                                ComponentUtility.RegisterCompleteObjectUndo(this, "Remove Tile");
                                if (_Chunks.Remove(chunk))
                                {
                                    chunk.Destroy();
                                    ComponentUtility.SetDirty(this);
                                }

                                if (_ChunkDic != null)
                                    _ChunkDic.Remove(chunkPos);
                            }
                        }
                    }
                }

                using (new ProfilerScope("Destroy Cell components"))
                {
                    // A cell with a cell object only loses its collider entry from the lookup; the
                    // collider is not destroyed on its own here, and the cell object is destroyed
                    // instead. A cell with its own collider has that collider destroyed. Otherwise
                    // the cell leaves its shared map collider, which is destroyed once it is
                    // empty.
                    if (cell.cellObject != null)
                    {
                        if (_ColliderCellDic != null && cell.collider != null)
                            _ColliderCellDic.Remove(cell.collider);
                        cell.cellObject.Destroy();
                    }
                    else
                    {
                        if (cell.collider != null)
                        {
                            using (new ProfilerScope("Destroy Collider"))
                            {
                                if (_ColliderCellDic != null && _ColliderCellDic.ContainsKey(cell.collider))
                                    _ColliderCellDic.Remove(cell.collider);
                                ComponentUtility.Destroy(cell.collider);
                            }
                        }
                        else
                        {
                            var mapCollider = GetMapCollider(cell);
                            if (mapCollider != null)
                            {
                                using (new ProfilerScope("RemoveCell from MapCollider"))
                                {
                                    mapCollider.RemoveCell(cell);

                                    if (!mapCollider.hasCells)
                                    {
                                        using (new ProfilerScope("Destroy empty MapCollider"))
                                        {
                                            using (new ProfilerScope("RegisterCompleteObjectUndo"))
                                            {
                                                ComponentUtility.RegisterCompleteObjectUndo(this, "Remove Tile");
                                            }
                                            if (_MapColliders.Remove(mapCollider))
                                            {
                                                mapCollider.Destroy();
                                                ComponentUtility.SetDirty(this);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (_CellDic != null)
                        _CellDic.Remove(cell.position);
                }

                // The neighbours' results are ignored; this method reports true whether or not
                // their parts changed.
                if (autoTiling)
                {
                    using (new ProfilerScope("AutoTiling"))
                    {
                        for (int x = -1; x <= 1; x++)
                        {
                            for (int y = -1; y <= 1; y++)
                            {
                                if (x == 0 && y == 0)
                                    continue;
                                var autoTilingCell = GetCell(cell.position + new Point2(x, y));
                                if (autoTilingCell == null)
                                    continue;

                                GenerateIndices(autoTilingCell);
                            }
                        }
                    }
                }

                ComponentUtility.SetDirty(this);
                return true;
            }
        }
		
		public bool RemoveTile(Point2 pos, bool autoTiling)
		{
			return RemoveTile(GetCell(pos), autoTiling);
		}
		
        /// <summary>
        /// Removes every cell in the rectangle, and with auto-tiling on, recomputes the neighbours
        /// after each single removal. Returns true when at least one cell existed.
        /// </summary>
        public bool RemoveRectangleTile(Point2 pos, int width, int height, bool autoTiling)
        {
            using (new ProfilerScope("RemoveRectangleTile"))
            {
                var dirty = false;
                for (int x = 0; x < width; x++)
                {
                    for (int y = 0; y < height; y++)
                    {
                        if (RemoveTile(pos + new Point2(x, y), autoTiling))
                            dirty = true;
                    }
                }

                return dirty;
            }
        }
		
        /// <summary>
        /// The work object is created at the first existing cell, so a rectangle without cells
        /// returns null and callers must check for it.
        /// </summary>
        public Async RemoveRectangleTileAsync(Point2 pos, int width, int height, bool autoTiling)
        {
            using (new ProfilerScope("RemoveRectangleTileAsync"))
            {
                RemoveTileAsync async = null;

                for (int x = 0; x < width; x++)
                {
                    for (int y = 0; y < height; y++)
                    {
                        var cell = GetCell(pos + new Point2(x, y));
                        if (cell != null)
                        {
                            if (async == null)
                                async = new RemoveTileAsync(this, autoTiling, "Erase Tile", "Erase Tile");
                            async.Add(cell);
                        }
                    }
                }

                return async;
            }
        }
		
        /// <summary>
        /// Paints vertex colours within a circle given in map-local units. Each cell is split into
        /// 2 by 2 quarters of half a unit, each with four corner points. In halftile mode a quarter
        /// is painted fully only when all four of its corners lie inside the radius. Otherwise each
        /// corner is blended toward the colour by 1 - distance / radius, clamped to 0 and 1; for
        /// example, with a radius of 2 a corner at distance 0.5 gets weight 0.75.
        /// </summary>
        public bool ColorBrush(Vector2 center, float radius, Color color, bool halftile)
        {
            using (new ProfilerScope("ColorBrush"))
            {
                var offset = new Vector2(radius, radius);
                var leftdownPos = LocalPointToMapPoint(center - offset);
                var rightupPos = LocalPointToMapPoint(center + offset);
                float div = 0.5f;

                var dirty = false;
                var pos = new Point2();
                for (pos.x = leftdownPos.x; pos.x <= rightupPos.x; pos.x++)
                {
                    for (pos.y = leftdownPos.y; pos.y <= rightupPos.y; pos.y++)
                    {
                        var cell = GetCell(pos);
                        if (cell == null)
                            continue;

                        var chunk = GetChunk(cell);

                        var logicPos = (Vector2)MapPointToLocalPoint(cell.position);

                        for (int yy = 0; yy < 2; yy++)
                        {
                            for (int xx = 0; xx < 2; xx++)
                            {
                                // yy = 0 selects the upper half, since the y offset is (1 - yy) *
                                // 0.5. The four sub points are, in order, top-left, top-right,
                                // bottom-left and bottom-right of the quarter.
                                var basePoint = logicPos + new Vector2(xx * div, (1 - yy) * div);
                                var subPoints = new Vector2[] { basePoint + new Vector2(0, div), basePoint + new Vector2(div, div), basePoint + new Vector2(0, 0), basePoint + new Vector2(div, 0) };

                                var isAllUpdate = true;
                                for (int subIndex = 0; subIndex < 4; subIndex++)
                                {
                                    if (halftile)
                                    {
                                        if ((subPoints[subIndex] - center).magnitude > radius)
                                        {
                                            isAllUpdate = false;
                                        }
                                    }
                                    else
                                    {
                                        // Corners at or beyond the radius get weight 0, so they
                                        // keep their colour, although undo is still recorded for
                                        // them.
                                        var weight = 1 - Mathf.Clamp01((subPoints[subIndex] - center).magnitude / radius);

                                        var nextColor = Color.Lerp(cell.GetVertexColor(xx, yy, subIndex), color, weight);

                                        ComponentUtility.RecordObject(chunk, "Color Brush");
                                        cell.SetVertexColor(xx, yy, subIndex, nextColor);
                                        ComponentUtility.SetDirty(chunk);

                                        if (weight != 0)
                                            dirty = true;
                                    }
                                }
                                if (halftile && isAllUpdate)
                                {
                                    for (int subIndex = 0; subIndex < 4; subIndex++)
                                    {
                                        ComponentUtility.RecordObject(chunk, "Color Brush");
                                        cell.SetVertexColor(xx, yy, subIndex, color);
                                        ComponentUtility.SetDirty(chunk);
                                    }
                                    dirty = true;
                                }
                            }
                        }

                        // Every visited cell marks its chunk for a mesh rebuild, even when no
                        // colour changed.
                        if (chunk != null)
                            chunk.dirty = true;
                    }
                }

                return dirty;
            }
        }
		
		/// <summary>
		/// Same quarter and corner walk as ColorBrush, but inside a rectangle and without blending.
		/// A soft brush sets each corner that lies inside the rectangle; halftile mode sets a
		/// quarter only when all four of its corners lie inside.
		/// </summary>
		public bool ColorBrushRectangle(Vector2 pos, float width, float height, Color color, bool halftile)
		{
            using (new ProfilerScope("ColorBrushRectangle"))
            {
                var rect = new Rect(pos.x, pos.y, width, height);
                var leftdownPos = LocalPointToMapPoint(pos);
                var rightupPos = LocalPointToMapPoint(pos + new Vector2(width, height));
                float div = 0.5f;

                var dirty = false;
                var p = new Point2();
                for (p.x = leftdownPos.x; p.x <= rightupPos.x; p.x++)
                {
                    for (p.y = leftdownPos.y; p.y <= rightupPos.y; p.y++)
                    {
                        var cell = GetCell(p);
                        if (cell == null)
                            continue;

                        var chunk = GetChunk(cell);

                        var logicPos = (Vector2)MapPointToLocalPoint(cell.position);

                        for (int yy = 0; yy < 2; yy++)
                        {
                            for (int xx = 0; xx < 2; xx++)
                            {
                                var basePoint = logicPos + new Vector2(xx * div, (1 - yy) * div);
                                var subPoints = new Vector2[] { basePoint + new Vector2(0, div), basePoint + new Vector2(div, div), basePoint + new Vector2(0, 0), basePoint + new Vector2(div, 0) };

                                var isAllUpdate = true;
                                for (int subIndex = 0; subIndex < 4; subIndex++)
                                {
                                    if (halftile)
                                    {
                                        if (!rect.Contains(subPoints[subIndex]))
                                        {
                                            isAllUpdate = false;
                                        }
                                    }
                                    else
                                    {
                                        if (rect.Contains(subPoints[subIndex]))
                                        {
                                            ComponentUtility.RecordObject(chunk, "Color Brush");
                                            cell.SetVertexColor(xx, yy, subIndex, color);
                                            ComponentUtility.SetDirty(chunk);
                                            dirty = true;
                                        }
                                    }
                                }
                                if (halftile && isAllUpdate)
                                {
                                    for (int subIndex = 0; subIndex < 4; subIndex++)
                                    {
                                        ComponentUtility.RecordObject(chunk, "Color Brush");
                                        cell.SetVertexColor(xx, yy, subIndex, color);
                                        ComponentUtility.SetDirty(chunk);
                                    }
                                    dirty = true;
                                }
                            }
                        }

                        if (chunk != null)
                            chunk.dirty = true;
                    }
                }

                return dirty;
            }
		}
		
		/// <summary>
		/// Records full undo for the map, every chunk and every map collider. Operations that
		/// change many objects call it first, so one undo step restores all of them.
		/// </summary>
		void RegisterComplete(string name)
		{
			ComponentUtility.RegisterCompleteObjectUndo(this, name);
			
			var chunkCount = _Chunks.Count;
			for (int chunkIndex = 0; chunkIndex < chunkCount; chunkIndex++)
			{
				var chunk = _Chunks[chunkIndex];
				ComponentUtility.RegisterCompleteObjectUndo(chunk, name);
			}
			
			var mapColliderCount = _MapColliders.Count;
			for (int colliderIndex = 0; colliderIndex < mapColliderCount; colliderIndex++)
			{
				var collider = _MapColliders[colliderIndex];
				ComponentUtility.RegisterCompleteObjectUndo(collider, name);
			}
		}
		
        /// <summary>
        /// Destroys every chunk and map collider and drops all lookups. Width, height, tile set and
        /// stamps stay. The lists are copied to arrays and cleared before anything is destroyed, so
        /// the map no longer lists the objects being destroyed.
        /// </summary>
        public void AllClear()
        {
            using (new ProfilerScope("AllClear"))
            {
                RegisterComplete("All Clear");

                if (_CellDic != null)
                {
                    _CellDic.Clear();
                    _CellDic = null;
                }

                if (_ColliderCellDic != null)
                {
                    _ColliderCellDic.Clear();
                    _ColliderCellDic = null;
                }

                var chunks = _Chunks.ToArray();
                _Chunks.Clear();
                if (_ChunkDic != null)
                    _ChunkDic.Clear();

                var mapColliders = _MapColliders.ToArray();
                _MapColliders.Clear();

                foreach (var chunk in chunks)
                    chunk.Destroy();
                foreach (var mapCollider in mapColliders)
                    mapCollider.Destroy();

                ComponentUtility.SetDirty(this);
            }
        }

        /// <summary>
        /// Clears at once and always returns null.
        /// </summary>
        [Obsolete("use Map.AllClear method")]
		public Async AllClearAsync()
		{
            AllClear();
            return null;
		}

        /// <summary>
        /// Rebuilds the cell's parts ID from its neighbours and returns true when it changed, also
        /// marking the chunk dirty. For each corner it checks the vertical, horizontal and diagonal
        /// neighbours, and treats any position outside the grid as holding the same tile, so edge
        /// cells join the border. A cell without a tile is left alone and returns false.
        /// </summary>
        bool GenerateIndices(Cell cell)
        {
            if (cell.tile == null)
                return false;
            var oldPartsID = cell.partsID;
            var chunk = GetChunk(cell);
            ComponentUtility.RecordObject(chunk, "Update AutoTiles");
            cell.partsID = 0;
            var pos = new Point2();

            var tile = cell.tile;
            for (int y = 0; y < 2; y++)
            {
                for (int x = 0; x < 2; x++)
                {
                    // x picks the side neighbour, left for 0 and right for 1. y picks the vertical
                    // neighbour, up for 0 and down for 1. Each pass decides the quarter at that
                    // corner.
                    var dx = (x % 2 == 0 ? -1 : 1);
                    var dy = (y % 2 == 0 ? 1 : -1);

                    var upTile = tile;
                    pos.x = cell.position.x;
                    pos.y = cell.position.y + dy;
                    if (IsCellContains(pos))
                        upTile = GetTile(pos);
                    var upFlag = (dy == -1 ? CombinationSideFlags.Down : CombinationSideFlags.Up);
                    var useUpTile = ((tile.combinationSideFlags & upFlag) == upFlag);
                    var canCombineOnlyUp = tile.IsCombinationTile(upTile);

                    var sideTile = tile;
                    pos.x = cell.position.x + dx;
                    pos.y = cell.position.y;
                    if (IsCellContains(pos))
                        sideTile = GetTile(pos);
                    var sideFlag = (dx == -1 ? CombinationSideFlags.Left : CombinationSideFlags.Right);
                    var useSideTile = ((tile.combinationSideFlags & sideFlag) == sideFlag);
                    var canCombineOnlySide = tile.IsCombinationTile(sideTile);

                    var sideUpTile = tile;
                    pos.x = cell.position.x + dx;
                    pos.y = cell.position.y + dy;
                    if (IsCellContains(pos))
                        sideUpTile = GetTile(pos);
                    var sideUpFlag = (dx == -1 ?
                                  (dy == -1 ? CombinationSideFlags.LeftDown : CombinationSideFlags.LeftUp) : 
                                  (dy == -1 ? CombinationSideFlags.RightDown : CombinationSideFlags.RightUp));
                    var useSideUpTile = ((tile.combinationSideFlags & sideUpFlag) == sideUpFlag);
                    var canCombineOnlySideUp = tile.IsCombinationTile(sideUpTile);

                    // The order of the checks decides the index: 0 when both sides and the
                    // diagonal combine, 3 when both sides combine but the diagonal does not, 2 or
                    // 1 when only the vertical or only the horizontal side combines, and 4
                    // otherwise. For example, a matching tile above and a different one at the
                    // side give 2 for that corner.
                    var index = 4;
                    if (canCombineOnlyUp && canCombineOnlySide && useUpTile && useSideTile && canCombineOnlySideUp)
                        index = 0;
                    else if (canCombineOnlySide && canCombineOnlyUp && useSideUpTile)
                        index = 3;
                    else if (canCombineOnlyUp && useUpTile)
                        index = 2;
                    else if (canCombineOnlySide && useSideTile)
                        index = 1;

                    cell.SetPartsIndex(x, y, index);
                }
            }

            if (cell.partsID != oldPartsID)
            {
                if (chunk != null)
                    chunk.dirty = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Predicts whether UpdateCollider would change anything, without changing anything itself;
        /// RefreshAsync uses it to queue only the cells that need work. A tile with a combinable
        /// collider always counts, because UpdateCollider always adds such a cell to a map collider
        /// again.
        /// </summary>
        bool IsUpdateCollider(Cell cell)
        {
            var dirty = false;

            var tile = cell.tile;
            if (tile != null && tile.tileCollider != null)
            {
                var div = 0.5f;
                // The cell centre in local space. For example, cell (3, 4) gives (3.5, 4.5).
                var logicPos = MapPointToLocalPoint(cell.position);
                var vertex = new Vector2(logicPos.x + div, logicPos.y + div);

                if (IsCombinableCollider(tile.tileCollider))
                {
                    dirty = true;
                }
                else
                {
                    dirty = tile.tileCollider.IsUpdateCollider(cell.collider, vertex);
                }
            }
            else if (cell.collider != null)
            {
                dirty = true;
            }
            else
            {
                var mapCollider = GetMapCollider(cell);
                if (mapCollider != null)
                {
                    dirty = true;
                }
            }

            return dirty;
        }

        /// <summary>
        /// Only tile colliders that are flagged to combine and are box or polygon colliders go to
        /// shared map colliders. Every other tile collider stays on its own cell.
        /// </summary>
        bool IsCombinableCollider(TileColliderBase tileCollider)
        {
            return tileCollider.isCombine && (tileCollider is TileBoxCollider || tileCollider is TilePolygonCollider);
        }

        /// <summary>
        /// Brings the cell's collider in line with its tile and returns true when something
        /// changed. A tile with a collider first leaves any map collider. Then it either gets its
        /// own collider, on its cell object or on the map at the cell centre, or joins the map
        /// collider at its collider position for that tile, which is created if missing. Cells
        /// without a collider tile lose whatever they had.
        /// </summary>
        public bool UpdateCollider(Cell cell)
        {
            using (new ProfilerScope("Map.UpdateCollider"))
            {
                var dirty = false;

                var tile = cell.tile;
                var chunk = GetChunk(cell);
                if (tile != null && tile.tileCollider != null)
                {
                    var div = 0.5f;
                    var logicPos = MapPointToLocalPoint(cell.position);
                    var vertex = new Vector2(logicPos.x + div, logicPos.y + div);
                    var holder = this.gameObject;
                    var cellObject = cell.cellObject;
                    var isMoving = cellObject != null;
                    // A cell object is placed at the cell, so its collider uses a zero offset
                    // instead of the cell centre.
                    if (isMoving)
                    {
                        holder = cellObject.gameObject;
                        vertex = Vector3.zero;
                    }
                    Collider2D collider = null;

                    var mapCollider = GetMapCollider(cell);
                    if (mapCollider != null)
                    {
                        mapCollider.RemoveCell(cell);
                        mapCollider = null;
                    }

                    // A cell with a cell object never joins a map collider, even when its tile's
                    // collider is combinable.
                    if (isMoving || !IsCombinableCollider(tile.tileCollider))
                    {
                        collider = tile.tileCollider.UpdateCollider(cell.collider, holder, vertex, isMoving, out dirty);
                    }
                    else
                    {
                        var mapColliderPos = MapCollider.CellToColliderPos(cell);
                        mapCollider = GetMapCollider(mapColliderPos, tile);
                        if (mapCollider == null)
                        {
                            mapCollider = MapCollider.Create(this, mapColliderPos, tile);
                            ComponentUtility.RegisterCompleteObjectUndo(this, "Update Collider");
                            _MapColliders.Add(mapCollider);
                        }
                        mapCollider.AddCell(cell);
                        dirty = true;
                    }

                    // In the combined path collider stays null, so a collider the cell held before
                    // is destroyed and cell.collider becomes null.
                    if (cell.collider != null && cell.collider != collider)
                    {
                        if (_ColliderCellDic != null && _ColliderCellDic.ContainsKey(cell.collider))
                            _ColliderCellDic.Remove(cell.collider);
                        ComponentUtility.Destroy(cell.collider);
                        dirty = true;
                    }

                    ComponentUtility.RecordObject(chunk, "Update Collider");
                    cell.collider = collider;
                    ComponentUtility.SetDirty(chunk);

                    if (cell.collider != null && _ColliderCellDic != null && !_ColliderCellDic.ContainsKey(cell.collider))
                        _ColliderCellDic.Add(cell.collider, cell);
                }
                else if (cell.collider != null)
                {
                    if (_ColliderCellDic != null && _ColliderCellDic.ContainsKey(cell.collider))
                        _ColliderCellDic.Remove(cell.collider);
                    var collider = cell.collider;
                    ComponentUtility.RecordObject(chunk, "Update Collider");
                    cell.collider = null;
                    ComponentUtility.SetDirty(chunk);
                    ComponentUtility.Destroy(collider);
                    dirty = true;
                }
                else
                {
                    var mapCollider = GetMapCollider(cell);
                    if (mapCollider != null)
                    {
                        mapCollider.RemoveCell(cell);
                        mapCollider = null;
                    }
                }

                return dirty;
            }
        }
		
		/// <summary>
		/// Linear search for the map collider with this position and tile.
		/// </summary>
		MapCollider GetMapCollider(Point2 position, Tile tile)
		{
			var mapColliderCount = _MapColliders.Count;
			for (int colliderIndex = 0; colliderIndex < mapColliderCount; colliderIndex++)
			{
				var collider = _MapColliders[colliderIndex];
				if (collider.position == position && collider.tile == tile)
					return collider;
			}
			
			return null;
		}
		
		public MapCollider GetMapCollider(PolygonCollider2D collider)
		{
			var mapColliderCount = _MapColliders.Count;
			for (int colliderIndex = 0; colliderIndex < mapColliderCount; colliderIndex++)
			{
				var mapCollider = _MapColliders[colliderIndex];
				if (mapCollider.polygonCollider == collider)
					return mapCollider;
			}
			
			return null;
		}
		
		/// <summary>
		/// Linear search over all map colliders for the one that contains this cell, or null when
		/// none does.
		/// </summary>
		public MapCollider GetMapCollider(Cell cell)
		{
			var mapColliderCount = _MapColliders.Count;
			for (int colliderIndex = 0; colliderIndex < mapColliderCount; colliderIndex++)
			{
				var mapCollider = _MapColliders[colliderIndex];
				if (mapCollider.ContainsCell(cell))
					return mapCollider;
			}
			
			return null;
		}
		
        /// <summary>
        /// When true, the next UpdateMapCollider rebuilds every map collider, not only the dirty
        /// ones.
        /// </summary>
        bool _DirtyMapCollider;
		
        /// <summary>
        /// Rebuilds the map colliders that are dirty, or all of them when the global flag is set,
        /// then clears that flag. LateUpdate calls it before Repaint.
        /// </summary>
        public void UpdateMapCollider()
        {
            using (new ProfilerScope("UpdateMapCollider"))
            {
                var mapColliderCount = _MapColliders.Count;
                for (int colliderIndex = mapColliderCount - 1; colliderIndex >= 0; colliderIndex--)
                {
                    var collider = _MapColliders[colliderIndex];

                    if (_DirtyMapCollider || collider.dirty)
                    {
                        collider.UpdateCollider();
                        collider.dirty = false;
                    }
                }

                _DirtyMapCollider = false;
            }
        }

        /// <summary>
        /// Runs UpdateCollider on every cell, then calls SetDirty(true). That drops the lookups,
        /// rebuilds the map colliders and repaints at once, and the result reports whether any cell
        /// collider changed.
        /// </summary>
        public bool Refresh()
        {
            var dirty = false;
            var chunkCount = _Chunks.Count;
            for (int chunkIndex = 0; chunkIndex < chunkCount; chunkIndex++)
            {
                var chunk = _Chunks[chunkIndex];
                var cellCount = chunk.cellCount;
                for (int cellIndex = 0; cellIndex < cellCount; cellIndex++)
                {
                    var cell = chunk.GetCell(cellIndex);
                    if (UpdateCollider(cell))
                        dirty = true;
                }
            }

            SetDirty(true);

            return dirty;
        }

        /// <summary>
        /// Queues into a work object only the cells that IsUpdateCollider flags, so unchanged cells
        /// are skipped.
        /// </summary>
        public Async RefreshAsync()
        {
            var async = new RefreshAsync(this, "Refresh", "Refresh");
            var chunkCount = _Chunks.Count;
            for (int chunkIndex = 0; chunkIndex < chunkCount; chunkIndex++)
            {
                var chunk = _Chunks[chunkIndex];
                var cellCount = chunk.cellCount;
                for (int cellIndex = 0; cellIndex < cellCount; cellIndex++)
                {
                    var cell = chunk.GetCell(cellIndex);
                    if (IsUpdateCollider(cell))
                        async.AddCell(cell);
                }
            }

            return async;
        }
		
        bool _DirtyChunk;
		
        /// <summary>
        /// Drops the chunk lookup and flags the cell lookup, every chunk mesh and every map
        /// collider for a rebuild. The collider lookup is kept. With repaint set, the rebuild
        /// happens now instead of in the next LateUpdate.
        /// </summary>
        public void SetDirty(bool repaint = false)
        {
            _ChunkDic = null;
            _DirtyChunk = true;
            _DirtyMapCollider = true;
            _ChangedCellDic = true;

            if (repaint)
            {
                UpdateMapCollider();
                Repaint();
            }
        }

        /// <summary>
        /// Returns the tile set material cached by the last Repaint, so it is null until Repaint
        /// has run with a tile set.
        /// </summary>
        public Material material
        {
            get
            {
                return _CachedMaterial;
            }
        }
		
        TileSet _CachedTileSet;
        Material _CachedMaterial;
		Texture _CachedTexture;
		
        /// <summary>
        /// Detects a new tile set, material or main texture and then forces every chunk mesh to
        /// rebuild. It computes the tint as _Color times the material's _Color and updates the
        /// shared property block only when that product changed. It then rebuilds dirty chunk
        /// meshes.
        /// </summary>
        public void Repaint()
        {
            if (_TileSet != _CachedTileSet)
            {
                _DirtyChunk = true;
                _CachedTileSet = _TileSet;
            }
			
            var updateColor = false;

            using (new ProfilerScope("Set Material"))
            {
                var finalColor = _Color;
                PropertyInitialize();
				
                if (_TileSet != null)
                {
                    if (_TileSet.material != _CachedMaterial)
                    {
                        _CachedMaterial = _TileSet.material;
                        _DirtyChunk = true;
                    }
					
                    if (_TileSet.material != null)
                    {
                        if (_TileSet.material.mainTexture != _CachedTexture)
                        {
                            _CachedTexture = _TileSet.material.mainTexture;
                            _DirtyChunk = true;
                        }

                        // For example, a tint of (1, 0.5, 1, 1) times a material colour of (0.5,
                        // 1, 1, 1) gives (0.5, 0.5, 1, 1).
                        finalColor *= _TileSet.material.GetColor(s_ColorID);
                    }
                    else if (_CachedTexture != null)
                    {
                        _CachedTexture = null;
                        _DirtyChunk = true;
                    }
                }
                else
                {
                    _CachedMaterial = null;
                    _CachedTexture = null;
                }

                if (_CachedColor != finalColor)
                {
                    if (_MaterialPropertyBlock == null)
                        _MaterialPropertyBlock = new MaterialPropertyBlock();
					
                    _MaterialPropertyBlock.SetColor(s_ColorID, finalColor);
                    _CachedColor = finalColor;
                    updateColor = true;
                }
            }
			
            bool meshUpdated = false;
			
            using (new ProfilerScope("Update Chunk"))
            {
                var chunkCount = _Chunks.Count;
                for (int chunkIndex = 0; chunkIndex < chunkCount; chunkIndex++)
                {
                    var chunk = _Chunks[chunkIndex];
                    if (chunk != null)
                    {
                        if (_DirtyChunk || chunk.dirty)
                        {
                            chunk.UpdateMesh();
                            chunk.dirty = false;
                            // Once set, this stays true for the rest of the loop, so every later
                            // chunk also receives the property block, whether or not it was
                            // rebuilt.
                            meshUpdated = true;
                        }

                        // A chunk rebuilt now may be new, so it gets the block as well.
                        if (updateColor || (meshUpdated && _MaterialPropertyBlock != null))
                            chunk.SetPropertyBlock(_MaterialPropertyBlock);
                    }
                }
            }

            // A full garbage collection runs whenever at least one chunk mesh was rebuilt in this
            // pass.
            if (meshUpdated)
                GC.Collect();

            // Per-chunk flags were cleared in the loop; the global flag is cleared only after
            // every chunk has been processed.
            _DirtyChunk = false;
        }
		
        /// <summary>
        /// Map colliders are rebuilt first, then meshes and the tint.
        /// </summary>
        void LateUpdate()
        {
            UpdateMapCollider();
            Repaint();
        }

        /// <summary>
        /// Passes the state to every non-null chunk and map collider, so their objects follow the
        /// map component.
        /// </summary>
        void ChangeEnable(bool enable)
        {
            {
                var chunkCount = _Chunks.Count;
                for (int chunkIndex = 0; chunkIndex < chunkCount; chunkIndex++)
                {
                    var chunk = _Chunks[chunkIndex];
                    if (chunk != null)
                        chunk.ChangeEnable(enable);
                }
            }

            {
                var mapColliderCount = _MapColliders.Count;
                for (int colliderIndex = 0; colliderIndex < mapColliderCount; colliderIndex++)
                {
                    var collider = _MapColliders[colliderIndex];
                    if (collider != null)
                        collider.ChangeEnable(enable);
                }
            }
        }

        void OnEnable()
        {
            ChangeEnable(enabled);
        }

        void OnDisable()
        {
            ChangeEnable(enabled);
        }

        /// <summary>
        /// Replaces this map's content with a copy of the source. It clears this map first, copies
        /// the settings, rebuilds a chunk for each source chunk with copied cells and fresh
        /// colliders, then rebuilds the map colliders once. The tile set is written straight to the
        /// field, so ChangedTileSet does not run. Stamps are copied with this map as their owner.
        /// </summary>
        public void Copy(Map source)
        {
            AllClear();

            _Stamps.Clear();

            _Width = source._Width;
            _Height = source._Height;
            _TileSet = source._TileSet;
            _SortingLayerID = source._SortingLayerID;
            _SortingOrder = source._SortingOrder;
            _Color = source._Color;

            var chunkCount = source._Chunks.Count;
            for (int chunkIndex = 0; chunkIndex < chunkCount; chunkIndex++)
            {
                var sourceChunk = source._Chunks[chunkIndex];
                var newChunk = AddChunk(sourceChunk.position);

                var cellCount = sourceChunk.cellCount;
                for (int cellIndex = 0; cellIndex < cellCount; cellIndex++)
                {
                    var sourceCell = sourceChunk.GetCell(cellIndex);
                    var newCell = new Cell(this, sourceCell);
                    newChunk.AddCell(newCell);

                    UpdateCollider(newCell);
                }
            }
			
            UpdateMapCollider();

            ComponentUtility.RegisterCompleteObjectUndo(this, "Map Copy");
            var stampCount = source._Stamps.Count;
            for (int stampIndex = 0; stampIndex < stampCount; stampIndex++)
            {
                var sourceStamp = source._Stamps[stampIndex];
                _Stamps.Add(new Stamp(this, sourceStamp));
            }

            ComponentUtility.SetDirty(this);
        }

        /// <summary>
        /// In play mode the chunks and colliders are destroyed together with the map; outside play
        /// mode the map only leaves the registry here.
        /// </summary>
        void OnDestroy()
        {
            if (Application.isPlaying)
                DestroySubComponents();

            _Maps.Remove(this);
        }
		
        /// <summary>
        /// Set after the first call, so a second DestroySubComponents returns at once.
        /// </summary>
        bool _IsDestroyedSubComponents;
		
        /// <summary>
        /// Records undo for everything first, so in the editor the removal can be undone. It then
        /// destroys every chunk, map collider and the old dummy renderer. The lists are not
        /// cleared; the flag alone stops a second run.
        /// </summary>
        public void DestroySubComponents()
        {
            if (_IsDestroyedSubComponents)
                return;

            RegisterComplete("Remove Component");
            if (_DummyRenderer != null)
                ComponentUtility.RegisterCompleteObjectUndo(_DummyRenderer, "Remove Component");

            var chunkCount = _Chunks.Count;
            for (int chunkIndex = 0; chunkIndex < chunkCount; chunkIndex++)
            {
                var chunk = _Chunks[chunkIndex];
                if (chunk != null)
                {
                    chunk.Destroy();
                }
            }

            var mapColliderCount = _MapColliders.Count;
            for (int colliderIndex = 0; colliderIndex < mapColliderCount; colliderIndex++)
            {
                var collider = _MapColliders[colliderIndex];
                collider.Destroy();
            }

            if (_DummyRenderer != null)
                ComponentUtility.Destroy(_DummyRenderer);

            _IsDestroyedSubComponents = true;
        }
    }
}
