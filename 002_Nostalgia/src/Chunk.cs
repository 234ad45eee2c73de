/*
 * Holds a list of map cells for one chunk of a map and draws them all as a single dynamic mesh.
 * Create builds a hidden child object under the map, copies the map's layer and sorting settings
 * and runs Initialize. UpdateMesh clears the cached mesh and calls UpdateTile for each cell.
 * UpdateTile appends quads into static buffers shared by every chunk, and UpdateMesh then copies
 * those buffers into the mesh and empties them. AddCell and RemoveCell record undo and raise
 * dirty. Destroy and OnDestroy share the _Destroyed flag so teardown runs at most once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

namespace Nostalgia
{
	[AddComponentMenu("")]
	[DontMove(true)]
	public sealed class Chunk : MonoBehaviour
	{
		[SerializeField]
		[FormerlySerializedAs("map")]
		private Map _Map;

		/// <summary>
		/// Cells per chunk side. GetBasePos multiplies by it, so chunk (2, 1) starts at cell (64,
		/// 32).
		/// </summary>
		public const int chunkWidth = 32;
		public Point2 position;

		/// <summary>
		/// Not serialized, so it is false after loading until Initialize sets it. Initialize,
		/// AddCell and RemoveCell set it, and nothing in this class clears it.
		/// </summary>
		[System.NonSerialized]
		public bool dirty;

		[SerializeField]
		private MeshFilter _MeshFilter;
		[SerializeField]
		private MeshRenderer _MeshRenderer;
		[SerializeField]
		private List<Cell> _Cells = new List<Cell>();

		private Mesh _CachedMesh;
		private bool _Destroyed;

		/// <summary>
		/// These scratch buffers are shared by all chunks. UpdateMesh assumes they start empty and
		/// leaves them empty by clearing them after copying them into the mesh.
		/// </summary>
		private static List<Vector3> _Vertices = new List<Vector3>();
		private static List<Vector3> _Normals = new List<Vector3>();
		private static List<Vector4> _Tangents = new List<Vector4>();
		private static List<Color> _Colors = new List<Color>();
		private static List<Vector2> _UVs = new List<Vector2>();
		private static List<Vector2> _Animations = new List<Vector2>();
		private static List<Vector2> _Animations2 = new List<Vector2>();
		private static List<int> _Indices = new List<int>();

		public Map map
		{
			get { return _Map; }
		}

		public int cellCount
		{
			get { return _Cells.Count; }
		}


		public Cell GetCell(int index)
		{
			return _Cells[index];
		}

		public bool hasCells
		{
			get { return _Cells.Count > 0; }
		}

		public int sortingLayerID
		{
			get { return _MeshRenderer == null ? 0 : _MeshRenderer.sortingLayerID; }
			set
			{
				if (_MeshRenderer != null)
				{
					_MeshRenderer.sortingLayerID = value;
				}
			}
		}

		public int sortingOrder
		{
			get { return _MeshRenderer == null ? 0 : _MeshRenderer.sortingOrder; }
			set
			{
				if (_MeshRenderer != null)
				{
					_MeshRenderer.sortingOrder = value;
				}
			}
		}

		public static Point2 CellPosToChunkPos(Point2 cellPos)
		{
			return cellPos / chunkWidth;
		}
		public static Point2 CellToChunkPos(Cell cell)
		{
			return CellPosToChunkPos(cell.position);
		}

		/// <summary>
		/// Creates the mesh on first access. HideAndDontSave keeps it out of saved scenes, and
		/// MarkDynamic suits frequent rebuilds. DestroySubComponents nulls the field, so the next
		/// access makes a fresh mesh.
		/// </summary>
		public Mesh cachedMesh
		{
			get
			{
				if (_CachedMesh == null)
				{
					_CachedMesh = new Mesh();
					_CachedMesh.name = "Chunk";
					_CachedMesh.hideFlags |= HideFlags.HideAndDontSave;
					_CachedMesh.MarkDynamic();
				}
				return _CachedMesh;
			}
		}

		private void Awake()
		{
			Initialize();
		}

		/// <summary>
		/// Runs from Awake and again from Create. The null checks stop the second call from adding
		/// duplicate MeshFilter or MeshRenderer components.
		/// </summary>
		private void Initialize()
		{

			dirty = true;

			if (_MeshFilter == null)
			{
				_MeshFilter = gameObject.AddComponent<MeshFilter>();
			}
			_MeshFilter.sharedMesh = cachedMesh;
			if (_MeshRenderer == null)
			{
				_MeshRenderer = gameObject.AddComponent<MeshRenderer>();
			}
		}

		/// <summary>
		/// Returns one corner's UV from a tile's pixel position. Bit 0 of index picks right over
		/// left and bit 1 picks bottom over top, each adding tileSize. A corner is inset half a
		/// pixel where x or y matches that bit. V is flipped because pixel y counts downward.
		/// Example: pos (32, 0), tileSize 16, width 64, index 1, x 1 gives pos.x 47.5 and u 0.742.
		/// </summary>
		private static Vector2 GetUV(Vector2 pos, int x, int y, int index, float tileSize, float textureWidth, float textureHeight)
		{
			const float offset = 0.5f;

			var _x = index % 2;
			var _y = index / 2;
			if (_x == 0)
			{
				if (x == _x)
				{
					pos.x += offset;
				}
			}
			else
			{
				pos.x += tileSize;
				if (x == _x)
				{
					pos.x += -offset;
				}
			}

			if (_y == 0)
			{
				if (y == _y)
				{
					pos.y += offset;
				}
			}
			else
			{
				pos.y += tileSize;
				if (y == _y)
				{
					pos.y += -offset;
				}
			}
			return new Vector2(pos.x / textureWidth, 1f - pos.y / textureHeight);
		}

		/// <summary>
		/// Skips cells whose tile is missing or belongs to a different tile set than the map's.
		/// Otherwise it appends one full quad or four quarter quads.
		/// </summary>
		private static void UpdateTile(Map map, Cell cell)
		{
			using (new ProfilerScope("UpdateTile"))
			{
				if (map == null || map.tileSet == null || map.tileSet.tileCount == 0 || cell.tile == null || cell.tile.tileSet != map.tileSet)
				{
					return;
				}
				var tileSet = map.tileSet;
				var tile = cell.tile;
				const float halfWidth = 0.5f;

				Vector3 point = map.MapPointToLocalPoint(cell.position);
				Texture mainTexture = tileSet.material.mainTexture;
				// Falls back to 1 when there is no texture, which leaves UVs in raw pixels and
				// avoids dividing by zero.
				float textureWidth = mainTexture != null ? mainTexture.width : 1;
				float textureHeight = mainTexture != null ? mainTexture.height : 1;
				var _animation = (float)tile.animation;
				// A frame count of 0 is treated as a single frame.
				if (_animation == 0) { _animation = 1f; }
				// Per-vertex data later written to uv2 as the frame count and the parts width
				// scaled by texture height. b2 later goes to uv3 as the frame rate.
				Vector2 b = new Vector2(_animation, tile.GetPartsWidth() / textureHeight);
				Vector2 b2 = new Vector2(tile.animationFrameRate, 0f);
				Color tileColor = tile.color;
				int combineIndex;
				Color combineColor;
				// Combined case: one whole-tile quad tinted by the combine color times the tile
				// color.
				if (cell.CheckCombineMesh(tile.type, out combineIndex, out combineColor))
				{
					combineColor *= tileColor;

					// The base index is taken before appending, so the triangle indices below
					// refer to this quad's own vertices.
					int count = _Vertices.Count;
					// Vertices go top-left, top-right, bottom-left, bottom-right, matching GetUV's
					// corner index. Triangles (0,1,2) and (2,1,3) then cover the quad.
					_Vertices.Add(point + new Vector3(0f, 1f, 0f));
					_Vertices.Add(point + new Vector3(1f, 1f, 0f));
					_Vertices.Add(point + new Vector3(0f, 0f, 0f));
					_Vertices.Add(point + new Vector3(1f, 0f, 0f));
					_Normals.Add(Vector3.back);
					_Normals.Add(Vector3.back);
					_Normals.Add(Vector3.back);
					_Normals.Add(Vector3.back);
					_Tangents.Add(new Vector4(1f, 0f, 0f, -1f));
					_Tangents.Add(new Vector4(1f, 0f, 0f, -1f));
					_Tangents.Add(new Vector4(1f, 0f, 0f, -1f));
					_Tangents.Add(new Vector4(1f, 0f, 0f, -1f));

					Vector2 pos = tile.IndexToPos(combineIndex, 0, 0, cell.tilePos);
					// x and y always equal the corner bits here, so every corner is inset half a
					// pixel.
					for (int i = 0; i < 4; i++)
					{
						int x = i % 2;
						int y = i / 2;
						_UVs.Add(GetUV(pos, x, y, i, tile.size, textureWidth, textureHeight));
					}
					_Animations.Add(b); _Animations.Add(b); _Animations.Add(b); _Animations.Add(b);
					_Animations2.Add(b2); _Animations2.Add(b2); _Animations2.Add(b2); _Animations2.Add(b2);
					_Colors.Add(combineColor); _Colors.Add(combineColor); _Colors.Add(combineColor); _Colors.Add(combineColor);
					_Indices.Add(count);
					_Indices.Add(count + 1);
					_Indices.Add(count + 2);
					_Indices.Add(count + 2);
					_Indices.Add(count + 1);
					_Indices.Add(count + 3);
				}
				else
				{
					// Split case: four half-width quads. caY 0 is the upper row because y uses (1
					// - caY). For caX 1 and caY 0 the quad starts at point + (0.5, 0.5).
					for (int caY = 0; caY < 2; caY++)
					{
						for (int caX = 0; caX < 2; caX++)
						{
							int index = cell.GetPartsIndex(caX, caY);
							int count = _Vertices.Count;
							Vector3 pos = point + new Vector3(caX * halfWidth, (1 - caY) * halfWidth, 0f);
							_Vertices.Add(pos + new Vector3(0f, halfWidth, 0f));
							_Vertices.Add(pos + new Vector3(halfWidth, halfWidth, 0f));
							_Vertices.Add(pos + new Vector3(0f, 0f, 0f));
							_Vertices.Add(pos + new Vector3(halfWidth, 0f, 0f));
							_Normals.Add(Vector3.back);
							_Normals.Add(Vector3.back);
							_Normals.Add(Vector3.back);
							_Normals.Add(Vector3.back);
							_Tangents.Add(new Vector4(1f, 0f, 0f, -1f));
							_Tangents.Add(new Vector4(1f, 0f, 0f, -1f));
							_Tangents.Add(new Vector4(1f, 0f, 0f, -1f));
							_Tangents.Add(new Vector4(1f, 0f, 0f, -1f));

							Vector2 nextPos = tile.IndexToPos(index, caX, caY, cell.tilePos);
							for (int i = 0; i < 4; i++)
							{
								// Half the tile size per quarter. Passing caX and caY insets only
								// the quarter's outer edges.
								_UVs.Add(GetUV(nextPos, caX, caY, i, tile.size * 0.5f, textureWidth, textureHeight));
							}
							_Animations.Add(b); _Animations.Add(b); _Animations.Add(b); _Animations.Add(b);
							_Animations2.Add(b2); _Animations2.Add(b2); _Animations2.Add(b2); _Animations2.Add(b2);
							// Each corner takes its own color from the cell, multiplied by the
							// tile color.
							_Colors.Add(cell.GetVertexColor(caX, caY, 0) * tileColor);
							_Colors.Add(cell.GetVertexColor(caX, caY, 1) * tileColor);
							_Colors.Add(cell.GetVertexColor(caX, caY, 2) * tileColor);
							_Colors.Add(cell.GetVertexColor(caX, caY, 3) * tileColor);
							_Indices.Add(count);
							_Indices.Add(count + 1);
							_Indices.Add(count + 2);
							_Indices.Add(count + 2);
							_Indices.Add(count + 1);
							_Indices.Add(count + 3);
						}
					}
				}
			}
		}

		private Point2 GetBasePos()
		{
			return new Point2(position.x * chunkWidth, position.y * chunkWidth);
		}
		[System.Obsolete("use hasCells property.")]
		public bool HasCells()
		{
			return hasCells;
		}

		public void UpdateMesh()
		{
			using (new ProfilerScope("UpdateMesh"))
			{
				var mesh = cachedMesh;
				// The mesh is cleared before the checks, so a map without a tile set or material
				// leaves an empty mesh.
				mesh.Clear();

				if (map == null || map.tileSet == null || map.tileSet.material == null)
				{
					return;
				}

				// Reattaches the cached mesh if the filter points elsewhere, for example after the
				// mesh was recreated.
				if (_MeshFilter.sharedMesh != mesh)
				{
					_MeshFilter.sharedMesh = mesh;
				}
				if (_MeshRenderer.sharedMaterial != map.material)
				{
					_MeshRenderer.sharedMaterial = map.material;
				}
				ComponentUtility.SetSelectedWireframeHidden(_MeshRenderer, true);


				int count = _Cells.Count;
				for (int i = 0; i < count; i++)
				{
					Cell cell = _Cells[i];
					UpdateTile(map, cell);
				}
				// Vertex arrays are assigned before triangles because Unity checks triangle
				// indices against the current vertex count.
				mesh.vertices = _Vertices.ToArray();
				mesh.normals = _Normals.ToArray();
				mesh.tangents = _Tangents.ToArray();
				mesh.colors = _Colors.ToArray();
				mesh.uv = _UVs.ToArray();
				mesh.uv2 = _Animations.ToArray();
				mesh.uv3 = _Animations2.ToArray();
				mesh.triangles = _Indices.ToArray();
				mesh.RecalculateNormals();
				mesh.RecalculateBounds();

				// Emptied here so the next chunk's rebuild starts from zero.
				_Vertices.Clear();
				_Normals.Clear();
				_Tangents.Clear();
				_Colors.Clear();
				_UVs.Clear();
				_Animations.Clear();
				_Animations2.Clear();
				_Indices.Clear();
			}
		}
		/// <summary>
		/// Frees only the generated mesh. Cells and the game object are left alone.
		/// </summary>
		public void DestroySubComponents()
		{
			if (_CachedMesh != null)
			{
				ComponentUtility.DestroyImmediate(_CachedMesh);
				_CachedMesh = null;
			}
		}
		/// <summary>
		/// Skips the work if Destroy already ran.
		/// </summary>
		private void OnDestroy()
		{
			if (!_Destroyed)
			{
				DestroySubComponents();

				_Destroyed=true;
			}
		}
		public static Chunk Create(Map map, Point2 position)
		{

			// Creating the object with the Chunk type runs Awake at once, so Initialize has
			// already added the renderer before sorting values are copied below.
			GameObject gameObject = new GameObject("Chunk " + position, typeof(Chunk));
			gameObject.hideFlags = HideFlags.HideInHierarchy;
			gameObject.transform.SetParent(map.transform, false);
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localRotation = Quaternion.identity;
			gameObject.transform.localScale = Vector3.one;
			gameObject.layer = map.gameObject.layer;

			Chunk chunk = gameObject.GetComponent<Chunk>();
			chunk._Map = map;
			chunk.position = position;
			chunk.sortingLayerID = map.sortingLayerID;
			chunk.sortingOrder = map.sortingOrder;

			// Runs again now that _Map and position are set.
			chunk.Initialize();

			ComponentUtility.RegisterCreatedObjectUndo(gameObject, "Create Chunk");

			return chunk;
		}

		public void SetPropertyBlock(MaterialPropertyBlock block)
		{
			if (_MeshRenderer != null)
			{
				_MeshRenderer.SetPropertyBlock(block);
			}
		}

		public void AddCell(Cell cell)
		{
			// Undo is recorded before the change so that undo restores the previous cell list.
			// Duplicates are not checked.
			ComponentUtility.RegisterCompleteObjectUndo(this, "Add Cell");
			_Cells.Add(cell);
			ComponentUtility.SetDirty(this);
			dirty = true;
		}
		public void RemoveCell(Cell cell)
		{
			// Undo is recorded even when the cell is absent. Only an actual removal marks the
			// chunk dirty.
			ComponentUtility.RegisterCompleteObjectUndo(this, "Remove Cell");
			if (_Cells.Remove(cell))
			{
				ComponentUtility.SetDirty(this);
				dirty = true;
			}
		}

		/// <summary>
		/// Colliders are toggled only for cells without a cellObject.
		/// </summary>
		public void ChangeEnable(bool enable)
		{
			gameObject.SetActive(enable);
			int count = _Cells.Count;
			for (int i = 0; i < count; i++)
			{
				var cell = _Cells[i];
				if (cell.cellObject == null && cell.collider != null)
				{
					cell.collider.enabled = enable;
				}
			}
		}
		/// <summary>
		/// Cells with a cellObject become non-editable and show their collider. Otherwise the
		/// collider stays editable but is hidden in the inspector.
		/// </summary>
		public void UpdateHideFlags()
		{
			gameObject.hideFlags = HideFlags.HideInHierarchy;
			int count = _Cells.Count;
			for (int i = 0; i < count; i++)
			{
				var cell = _Cells[i];
				if (cell.cellObject != null)
				{
					cell.cellObject.transform.hideFlags |= HideFlags.NotEditable;
					cell.cellObject.hideFlags |= HideFlags.NotEditable;
					if (cell.collider != null)
					{
						cell.collider.hideFlags &= ~HideFlags.HideInInspector;
						cell.collider.hideFlags |= HideFlags.NotEditable;
					}
				}
				else if (cell.collider != null)
				{
					cell.collider.hideFlags &= ~HideFlags.NotEditable;
					cell.collider.hideFlags |= HideFlags.HideInInspector;
				}
			}
		}

		/// <summary>
		/// Frees the mesh, then the chunk object, then each cell. The cellObject handles its own
		/// removal, and a bare collider is destroyed directly. _Destroyed stops OnDestroy from
		/// repeating this.
		/// </summary>
		public void Destroy()
		{
			if (!_Destroyed)
			{
				DestroySubComponents();
				ComponentUtility.Destroy(gameObject);
				int count = _Cells.Count;
				for (int i = 0; i < count; i++)
				{
					var cell = _Cells[i];
					cell.Destroy();
					if (cell.cellObject != null)
					{
						cell.cellObject.Destroy();
					}
					else if (cell.collider != null)
					{
						ComponentUtility.Destroy(cell.collider);
					}
				}

				_Destroyed = true;
			}
		}
	}
}
