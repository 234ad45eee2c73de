/*
 * Drives the Nostalgia tile map library through a Map component on a new GameObject, building the
 * tile set in code and checking cells, parts, colliders, meshes and stamps after each call.
 * HostTest resets the host for each test, and xUnit makes a new instance per test. NewMap makes
 * one tile set per test and keeps its three tiles in fields, so every map in a test shares them. A
 * change to one of those tiles, such as giving plain a collider, therefore reaches every map.
 * Chunk meshes, merged colliders and destroyed objects are checked only after Host.Step, and Dump
 * flattens a map to text so two maps compare cell by cell.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Nostalgia;
using UnityEngine;
using Xunit;

/// <summary>What the tile map library does, driven on a Map as a caller would.</summary>
public class TileMapTest : HostTest
{
	/// <summary>
	/// The shared tile set, null until the first NewMap call creates it.
	/// </summary>
	TileSet set;
	/// <summary>
	/// The set's tiles at indices 0, 1 and 2; changing one of them, for example its collider,
	/// colour or side flags, changes it on every map of the test.
	/// </summary>
	Tile auto, plain, rect;

	static Point2 P(int x, int y) { return new Point2(x, y); }

	/// <summary>A tile set as Unity would load it, with the first tiles of: an auto tile, a plain tile, a 2 by 2 rectangle tile.</summary>
	static TileSet NewSet(int tiles = 3)
	{
		var tileSet = ScriptableObject.CreateInstance<TileSet>();
		// Puts the new set through its after-load callback before any tile is added.
		tileSet.OnAfterDeserialize();
		// The UV asserts in ChunkMeshesWithUvColoursAndTint divide by these sizes, for example a
		// half-pixel inset of 0.5 / 128 across and 1 - 0.5 / 64 down.
		tileSet.material = new Material { mainTexture = new Texture { width = 128, height = 64 } };
		var names = new[] { "auto", "plain", "rect" };
		// tiles must not exceed 3, the length of names.
		for (int i = 0; i < tiles; i++) tileSet.AddTile().name = names[i];
		tileSet.GetTile(0).type = Tile.Type.AutoTile;
		var r = tileSet.GetTile(2);
		// The null check covers sets made with fewer than three tiles, such as NewSet(2).
		if (r != null) { r.type = Tile.Type.Rectangle; r.width = r.height = 2; }
		return tileSet;
	}

	/// <summary>A 16 by 16 map on a new GameObject, sharing this test's tile set.</summary>
	Map NewMap()
	{
		// The set is made on the first call only, so several maps in one test share one set and
		// the same tile objects.
		if (set == null)
		{
			set = NewSet();
			auto = set.GetTile(0); plain = set.GetTile(1); rect = set.GetTile(2);
		}
		var map = new GameObject("Map").AddComponent<Map>();
		map.tileSet = set;
		return map;
	}

	/// <summary>
	/// combine asks for the tile's colliders to be merged per region into a map collider, and
	/// trigger is carried to the Unity collider; TileCollidersOnCellsAndMergedPerRegion checks
	/// both.
	/// </summary>
	static T Collider<T>(bool combine = false, bool trigger = false) where T : TileColliderBase
	{
		var c = ScriptableObject.CreateInstance<T>();
		c.isCombine = combine;
		c.isTrigger = trigger;
		return c;
	}

	/// <summary>Parts of the top-left, top-right, bottom-left and bottom-right quarters.</summary>
	static int[] Parts(Cell c) { return new[] { c.GetPartsIndex(0, 0), c.GetPartsIndex(1, 0), c.GetPartsIndex(0, 1), c.GetPartsIndex(1, 1) }; }

	/// <summary>
	/// Parts index 0, no sub-cell and auto-tiling on. Calls that need other values use PutTile
	/// directly.
	/// </summary>
	static void Put(Map map, Point2 pos, Tile tile, bool cellObject = false)
	{
		map.PutTile(pos, tile, 0, Point2.zero, true, true, cellObject);
	}

	/// <summary>Each cell's tile, parts, sub-cell and collider offset, to compare two maps.</summary>
	static string Dump(Map map)
	{
		var s = new StringBuilder();
		// Walks columns, then rows, so equal strings mean the same content at the same positions.
		for (int x = 0; x < map.width; x++)
			for (int y = 0; y < map.height; y++)
			{
				var c = map.GetCell(P(x, y));
				s.Append(c == null ? "." : c.tile.name + c.partsID + c.tilePos + (c.collider == null ? "" : c.collider.offset.x + "," + c.collider.offset.y)).Append(' ');
			}
		return s.ToString();
	}

	/// <summary>
	/// Each auto cell's parts depend on its neighbours. A 3 by 3 fill at (1, 1) gives the corner
	/// (1, 3) {4, 1, 2, 0} and the middle (2, 2) all 0. Putting auto at (4, 2) joins it to the
	/// fill: (3, 2) gets {0, 3, 0, 3} and (4, 2) gets {1, 4, 1, 4}.
	/// </summary>
	[Fact]
	public void PutFillAndBucketFillTiles()
	{
		var map = NewMap();
		map.FillTile(P(1, 1), 3, 3, auto, 0, true, false);
		Assert.Equal(new[] { 4, 1, 2, 0 }, Parts(map.GetCell(P(1, 3))));
		Assert.Equal(new[] { 0, 0, 0, 0 }, Parts(map.GetCell(P(2, 2))));

		Put(map, P(4, 2), auto);
		Assert.Equal(new[] { 1, 4, 1, 4 }, Parts(map.GetCell(P(4, 2))));
		Assert.Equal(new[] { 0, 3, 0, 3 }, Parts(map.GetCell(P(3, 2))));

		// Without auto-tiling the given parts are kept.
		map.PutTile(P(6, 6), auto, map.GetCell(P(1, 3)).partsID, Point2.zero, false, true, false);
		Assert.Equal(new[] { 4, 1, 2, 0 }, Parts(map.GetCell(P(6, 6))));

		// Before the bucket, 11 cells hold auto: 9 from the fill plus (4, 2) and (6, 6). The empty
		// region from (0, 0) is the other 245 cells, so all 256 are filled and the auto cells keep
		// their tile.
		Assert.True(map.BucketTile(P(0, 0), plain, 0, false, false));
		Assert.Equal(256, map.cellCount);
		Assert.Same(plain, map.GetTile(P(15, 15)));
		Assert.Same(auto, map.GetTile(P(2, 2)));
		// A region that already holds the tile ends, with or without auto-tiling.
		Assert.False(map.BucketTile(P(0, 0), plain, 0, false, false));
		map.BucketTile(P(2, 2), auto, 0, true, false);
		// The parts of (3, 2) are the same as before, so the auto-tiled bucket changed nothing.
		Assert.Equal(new[] { 0, 3, 0, 3 }, Parts(map.GetCell(P(3, 2))));

		// A rectangle tile repeats its pattern, row 0 on top.
		map.FillTile(P(10, 10), 3, 3, rect, 0, false, false);
		// The pattern starts at the fill's top-left cell (10, 12). Across, x 10, 11 and 12 take
		// columns 0, 1 and 0; down, y 12, 11 and 10 take rows 0, 1 and 0.
		Assert.Equal(P(0, 0), map.GetCell(P(10, 12)).tilePos);
		Assert.Equal(P(1, 0), map.GetCell(P(11, 10)).tilePos);
		Assert.Equal(P(1, 1), map.GetCell(P(11, 11)).tilePos);
		Assert.Equal(P(0, 0), map.GetCell(P(12, 12)).tilePos);
		// Bucket: the pattern lines up with the clicked cell on every side.
		map.BucketTile(P(8, 8), rect, 0, false, false);
		// With (8, 8) as (0, 0), one step left gives column 1, and one step down or up gives row
		// 1, because the pattern is 2 by 2.
		Assert.Equal(P(1, 0), map.GetCell(P(7, 8)).tilePos);
		Assert.Equal(P(0, 1), map.GetCell(P(8, 7)).tilePos);
		Assert.Equal(P(0, 1), map.GetCell(P(8, 9)).tilePos);
		// (0, 0) held plain, so the bucket spread over the whole plain region to reach it.
		Assert.Same(rect, map.GetTile(P(0, 0)));
	}

	/// <summary>
	/// In ChunkMeshesWithUvColoursAndTint a lone auto tile is one quad of part 4. At (0, 0) the
	/// left and bottom sides lie on the grid edge, and here only the top-right quarter keeps part
	/// 4.
	/// </summary>
	[Fact]
	public void AutoTilingJoinsTheGridEdgeAndOnlyFlaggedSides()
	{
		var map = NewMap();
		Put(map, P(0, 0), auto);
		Assert.Equal(new[] { 1, 4, 0, 2 }, Parts(map.GetCell(P(0, 0))));
		auto.combinationSideFlags = CombinationSideFlags.Left | CombinationSideFlags.Right;
		map.FillTile(P(5, 5), 3, 3, auto, 0, true, false);
		// With only Left and Right flagged, the middle of a 3 by 3 fill gets 1 in every quarter,
		// not the all-0 of the first test, because its upper and lower neighbours are not joined.
		Assert.Equal(new[] { 1, 1, 1, 1 }, Parts(map.GetCell(P(6, 6))));
	}

	[Fact]
	public void EraseTilesAndClear()
	{
		var map = NewMap();
		map.FillTile(P(0, 0), 4, 4, auto, 0, true, false);
		Assert.True(map.RemoveTile(P(1, 1), true));
		Assert.Null(map.GetCell(P(1, 1)));
		// (2, 1) is re-tiled because its neighbour (1, 1) was erased.
		Assert.Equal(new[] { 2, 0, 2, 0 }, Parts(map.GetCell(P(2, 1))));

		Assert.True(map.RemoveRectangleTile(P(2, 2), 5, 5, false));
		// 16 cells, less the one erased, less the four cells with x and y from 2 to 3 that lie
		// inside the 5 by 5 rectangle, leave 11.
		Assert.Equal(11, map.cellCount);
		Assert.Null(map.GetCell(P(3, 3)));

		// The chunk is taken before AllClear so that its destruction can be seen after the step.
		var chunk = map.GetChunk(0);
		map.AllClear();
		Host.Step();
		Assert.Equal(0, map.cellCount);
		Assert.Equal(0, map.chunkCount);
		// == goes through Unity's Object equality, under which a destroyed object equals null;
		// Assert.Null would only compare the reference.
		Assert.True(chunk == null);
		Assert.Null(map.GetCell(P(0, 0)));
	}

	[Fact]
	public void CreatePutAndRemoveStamp()
	{
		var map = NewMap();
		map.FillTile(P(0, 0), 3, 3, auto, 0, true, false);
		// A 2 by 2 area holding no cells gives no stamp.
		Assert.Null(map.CreateStamp(P(8, 8), 2, 2));
		var stamp = map.CreateStamp(P(0, 0), 2, 2);
		Assert.Same(stamp, map.GetStamp(0));
		Assert.Equal(4, stamp.cells.Count);

		Put(map, P(7, 5), auto);
		Assert.True(map.PutStamp(P(5, 5), stamp, true, false));
		Assert.Same(auto, map.GetTile(P(6, 6)));
		// Source (0, 1) lands on (5, 6) and keeps its parts.
		Assert.Equal(map.GetCell(P(0, 1)).partsID, map.GetCell(P(5, 6)).partsID);
		// (6, 4) below it is empty, yet this stamped cell keeps all quarters at 0.
		Assert.Equal(new[] { 0, 0, 0, 0 }, Parts(map.GetCell(P(6, 5))));
		// Only the ring around the stamp is re-tiled.
		Assert.Equal(new[] { 1, 4, 1, 4 }, Parts(map.GetCell(P(7, 5))));

		map.RemoveStamp(stamp);
		Assert.Equal(0, map.stampCount);
	}

	[Fact]
	public void ResizeInsertAndRemoveRowsAndColumns()
	{
		var map = NewMap();
		Put(map, P(0, 0), plain);
		Put(map, P(3, 3), plain);
		// Cutting to 4 by 4 from the left and bottom keeps x and y 0 to 3, so both cells stay.
		map.Resize(4, 4, Map.HorizontalPivot.Left, Map.VerticalPivot.Bottom);
		Assert.Equal(2, map.cellCount);
		// A centred growth from 4 to 6 adds one column and one row on each side, moving (0, 0) to
		// (1, 1) and (3, 3) to (4, 4).
		map.Resize(6, 6, Map.HorizontalPivot.Center, Map.VerticalPivot.Center);
		Assert.Same(plain, map.GetTile(P(1, 1)));
		Assert.Same(plain, map.GetTile(P(4, 4)));
		// Cutting two from the left and bottom moves (4, 4) to (2, 2) and drops (1, 1).
		map.Resize(4, 4, Map.HorizontalPivot.Right, Map.VerticalPivot.Top);
		Assert.Equal(1, map.cellCount);
		Assert.Same(plain, map.GetTile(P(2, 2)));

		// Two columns go in at x 0, widening the map to 6 and moving (2, 2) to (4, 2).
		map.InsertCell(P(0, 0), P(2, 0));
		Assert.Equal(6, map.width);
		Assert.Same(plain, map.GetTile(P(4, 2)));
		Put(map, P(5, 1), auto);
		map.RemoveCell(P(0, 0), P(0, 1));
		// Height drops from 4 to 3, the plain tile moves down to (4, 1), and only it remains: the
		// auto tile put at (5, 1) is gone.
		Assert.Equal(3, map.height);
		Assert.Equal(1, map.cellCount);
		Assert.Same(plain, map.GetTile(P(4, 1)));
	}

	[Fact]
	public void ColourBrushes()
	{
		var map = NewMap();
		Put(map, P(2, 2), plain);
		Put(map, P(5, 5), plain);
		Put(map, P(8, 8), plain);
		var red = new Color(1, 0, 0, 1);
		// The brush centre (2.5, 2.5) is the centre of cell (2, 2).
		Assert.True(map.ColorBrush(new Vector2(2.5f, 2.5f), 1f, red, false));
		var cell = map.GetCell(P(2, 2));
		Assert.Equal(red, cell.GetVertexColor(0, 0, 3));
		// Compared to three decimal places because the blended value is a float.
		Assert.Equal(0.7071, cell.GetVertexColor(0, 0, 0).g, 3);
		Assert.Equal(1, cell.GetVertexColor(0, 0, 0).r, 3);

		var blue = new Color(0, 0, 1, 1);
		// Local (0.25, 0.75) with y up is the middle of the top-left quarter, which is quarter (0,
		// 0) in the order of Parts; quarter (1, 0) stays white.
		map.ColorBrush(new Vector2(5.25f, 5.75f), 0.4f, blue, true);
		cell = map.GetCell(P(5, 5));
		Assert.Equal(blue, cell.GetVertexColor(0, 0, 2));
		Assert.Equal(Color.white, cell.GetVertexColor(1, 0, 0));

		var green = new Color(0, 1, 0, 1);
		Assert.True(map.ColorBrushRectangle(new Vector2(8, 8), 1.01f, 0.51f, green, true));
		cell = map.GetCell(P(8, 8));
		Assert.Equal(green, cell.GetVertexColor(1, 1, 1));
		Assert.Equal(Color.white, cell.GetVertexColor(1, 0, 3));
	}

	[Fact]
	public void TileCollidersOnCellsAndMergedPerRegion()
	{
		var map = NewMap();
		plain.tileCollider = Collider<TileBoxCollider>();
		rect.tileCollider = Collider<TilePolygonCollider>();
		auto.tileCollider = Collider<TileEdgeCollider>(trigger: true);
		Put(map, P(1, 2), plain);
		Put(map, P(3, 0), rect);
		Put(map, P(5, 0), auto);
		Put(map, P(7, 0), plain, true);
		var boxCell = map.GetCell(P(1, 2));
		var box = Assert.IsType<BoxCollider2D>(boxCell.collider);
		Assert.Same(map.gameObject, box.gameObject);
		// A collider on the map's own object is offset to the cell centre in map space: (1 + 0.5,
		// 2 + 0.5).
		Assert.Equal(new Vector2(1.5f, 2.5f), box.offset);
		var polygon = Assert.IsType<PolygonCollider2D>(map.GetCell(P(3, 0)).collider);
		Assert.Equal(new Vector2(3.5f, 0.5f), polygon.offset);
		Assert.Equal(4, polygon.GetPath(0).Length);
		var edge = Assert.IsType<EdgeCollider2D>(map.GetCell(P(5, 0)).collider);
		Assert.Equal(5, edge.points.Length);
		Assert.True(edge.isTrigger);
		var onObject = map.GetCell(P(7, 0));
		Assert.Same(onObject.cellObject.gameObject, onObject.collider.gameObject);
		// On the cell object the offset is zero, because that object already sits at the cell
		// centre, as CellObjectsFollowTheirCells checks.
		Assert.Equal(Vector2.zero, onObject.collider.offset);
		Assert.Same(boxCell, map.GetCellFromCollider(box));
		var objectCollider = onObject.collider;
		Assert.Same(onObject, map.GetCellFromCollider(objectCollider));
		map.RemoveTile(onObject, false);
		// After the removal the collider no longer leads to a cell, checked without a step.
		Assert.Null(map.GetCellFromCollider(objectCollider));

		var wall = set.AddTile();
		wall.tileCollider = Collider<TileBoxCollider>(combine: true);
		map.FillTile(P(0, 8), 2, 1, wall, 0, false, false);
		Put(map, P(5, 8), wall);
		// Merged colliders are checked only after a step.
		Host.Step();
		Assert.Equal(1, map.mapColliderCount);
		var merged = map.GetMapCollider(0);
		Assert.Same(wall, merged.tile);
		// A combined cell has no collider of its own; the lookup goes through the map collider.
		Assert.Null(map.GetCell(P(0, 8)).collider);
		Assert.Same(merged, map.GetMapCollider(map.GetCell(P(1, 8))));
		Assert.Same(merged, map.GetMapCollider(merged.polygonCollider));
		var points = new List<string>();
		for (int i = 0; i < merged.polygonCollider.pathCount; i++)
			foreach (var v in merged.polygonCollider.GetPath(i)) points.Add(v.x + "," + v.y);
		// Sorted so the check does not depend on path order or the starting corner of a path.
		points.Sort();
		// Cells (0, 8) and (1, 8) give a rectangle with x from 0 to 2, and (5, 8) gives one with x
		// from 5 to 6, both with y from 8 to 9. The eight corners form two paths in one map
		// collider.
		Assert.Equal(new[] { "0,8", "0,9", "2,8", "2,9", "5,8", "5,9", "6,8", "6,9" }, points);

		// A width of 6 from x 0 reaches x 5, so all three wall cells go.
		map.RemoveRectangleTile(P(0, 8), 6, 1, false);
		Host.Step();
		Assert.Equal(0, map.mapColliderCount);
		Assert.True(merged == null);
	}

	[Fact]
	public void CellObjectsFollowTheirCells()
	{
		var map = NewMap();
		plain.tileCollider = Collider<TileBoxCollider>(trigger: true);
		// rect shares plain's collider asset, which is why SetTile below keeps the same collider.
		rect.tileCollider = plain.tileCollider;
		Put(map, P(2, 3), plain, true);
		var obj = map.GetCell(P(2, 3)).cellObject;
		Assert.Same(map.transform, obj.transform.parent);
		// The cell centre (2 + 0.5, 3 + 0.5) in the map's local space.
		Assert.Equal(new Vector3(2.5f, 3.5f, 0), obj.transform.localPosition);
		Assert.Same(map.GetCell(P(2, 3)), obj.cell);

		map.InsertCell(P(0, 0), P(1, 1));
		// One column and one row inserted at the origin move (2, 3) to (3, 4).
		Assert.Equal(P(3, 4), obj.position);
		map.Resize(20, 20, Map.HorizontalPivot.Right, Map.VerticalPivot.Bottom);
		// The map grows from 17 to 20. A right pivot adds three columns on the left, so x goes
		// from 3 to 6; a bottom pivot leaves y at 4.
		Assert.Equal(new Vector3(6.5f, 4.5f, 0), obj.transform.localPosition);

		var collider = map.GetCell(P(6, 4)).collider;
		obj.SetTile(rect);
		var cell = map.GetCell(P(6, 4));
		Assert.Same(rect, cell.tile);
		Assert.Same(obj, cell.cellObject);
		Assert.Same(collider, cell.collider);

		// Putting the tile with the cell-object flag off replaces the cell object. After the step
		// the object is destroyed and the collider moves to the map's object.
		map.PutTile(P(6, 4), plain, 0, Point2.zero, false, true, false);
		Host.Step();
		Assert.True(obj == null);
		Assert.Same(map.gameObject, map.GetCell(P(6, 4)).collider.gameObject);
	}

	[Fact]
	public void FindCellsByWorldPositionAndRay()
	{
		var a = NewMap();
		var b = NewMap();
		b.transform.position = new Vector3(10, 0, 0);
		Put(a, P(10, 1), plain);
		Put(b, P(0, 1), auto);
		// Map a at x 0 has cell (10, 1) at world (10.5, 1.5), and so does cell (0, 1) of map b at
		// x 10.
		Assert.Equal(2, Map.FindCells(new Vector3(10.5f, 1.5f, 0)).Length);
		a.gameObject.SetActive(false);
		var found = Map.FindCell(new Vector3(10.5f, 1.5f, 0));
		Assert.Same(b, found.map);
		Assert.Same(b.GetCell(P(0, 1)), found.cell);
		// (12.5, 1.5) is cell (2, 1) of b, which is empty.
		Assert.Null(Map.FindCell(new Vector3(12.5f, 1.5f, 0)));

		// (1, 2) maps to (10 + 1, 0 + 2), the cell's lower-left corner.
		Assert.Equal(new Vector3(11, 2, 0), b.MapPointToWorldPoint(P(1, 2)));
		// (-0.3, -0.3) in map space rounds down to (-1, -1) rather than toward zero.
		Assert.Equal(P(-1, -1), b.WorldPointToMapPoint(new Vector3(9.7f, -0.3f, 0)));
		Point2 pos;
		var ray = new Ray(new Vector3(11.5f, 2.5f, -10), Vector3.forward);
		Assert.True(b.RayToPoint(ray, out pos));
		// The ray from z -10 along +z meets the map plane at (11.5, 2.5), which is local (1.5,
		// 2.5) and cell (1, 2).
		Assert.Equal(P(1, 2), pos);
		var local = Vector2.zero;
		Assert.True(b.Raycast(ray, ref local));
		Assert.Equal(new Vector2(1.5f, 2.5f), local);
		// x 40 is local 30, outside the 16-wide map.
		Assert.False(b.RayToPoint(new Ray(new Vector3(40, 2.5f, -10), Vector3.forward), out pos));
	}

	[Fact]
	public void CopyAMap()
	{
		var source = NewMap();
		plain.tileCollider = Collider<TileBoxCollider>();
		source.Resize(10, 6, Map.HorizontalPivot.Left, Map.VerticalPivot.Bottom);
		source.FillTile(P(0, 0), 2, 2, auto, 0, true, false);
		Put(source, P(4, 4), plain, true);
		source.ColorBrushRectangle(Vector2.zero, 1, 1, new Color(0, 1, 0, 1), false);
		source.color = new Color(1, 0, 0, 1);
		source.CreateStamp(P(0, 0), 2, 2);

		var copy = NewMap();
		copy.Copy(source);
		Assert.Equal(10, copy.width);
		Assert.Equal(source.color, copy.color);
		// Dump covers tiles, parts, sub-cells and collider offsets, so one assert compares every
		// cell.
		Assert.Equal(Dump(source), Dump(copy));
		Assert.Equal(new Color(0, 1, 0, 1), copy.GetCell(P(0, 0)).GetVertexColor(0, 1, 2));
		var cell = copy.GetCell(P(4, 4));
		// The copy gets its own cell object under its own transform, and the collider sits on that
		// new object.
		Assert.NotSame(source.GetCell(P(4, 4)).cellObject, cell.cellObject);
		Assert.Same(copy.transform, cell.cellObject.transform.parent);
		Assert.Same(cell.cellObject.gameObject, cell.collider.gameObject);
		Assert.NotSame(source.GetStamp(0), copy.GetStamp(0));
		// The stamp is a new object bound to the copy.
		Assert.Same(copy, copy.GetStamp(0).map);
		Assert.Equal(4, copy.GetStamp(0).cells.Count);
	}

	/// <summary>Runs an async form as a caller does: a coroutine on the map, a batch a frame.</summary>
	static void Run(Map map, Async async)
	{
		// Three steps are assumed to be enough for each async form used here to finish.
		map.StartCoroutine(async);
		Host.Step(3);
	}

	[Fact]
	public void AsyncFormsEndLikeDirectForms()
	{
		var direct = NewMap();
		var slow = NewMap();
		direct.FillTile(P(0, 0), 12, 12, auto, 0, true, false);
		slow.StartCoroutine(slow.FillTileAsync(P(0, 0), 12, 12, auto, 0, true, false));
		// StartCoroutine runs the coroutine up to its first yield at once, so one batch of
		// Async.stepCount cells is already in place before any step.
		Assert.Equal(Async.stepCount, slow.cellCount);
		Host.Step(3);
		Assert.Equal(Dump(direct), Dump(slow));

		direct.BucketTile(P(14, 14), plain, 0, true, false);
		Run(slow, slow.BucketTileAsync(P(14, 14), plain, 0, true, false));
		direct.RemoveRectangleTile(P(2, 2), 3, 3, true);
		Run(slow, slow.RemoveRectangleTileAsync(P(2, 2), 3, 3, true));
		// The same rectangle, now empty, gives null instead of a coroutine.
		Assert.Null(slow.RemoveRectangleTileAsync(P(2, 2), 3, 3, true));
		// The collider is set after the tiles exist. Refresh has to give it to cells already
		// placed, such as (15, 15) from the bucket.
		plain.tileCollider = Collider<TileBoxCollider>();
		direct.Refresh();
		Run(slow, slow.RefreshAsync());
		Assert.Equal(Dump(direct), Dump(slow));
		Assert.IsType<BoxCollider2D>(slow.GetCell(P(15, 15)).collider);
	}

	[Fact]
	public void ChunkMeshesWithUvColoursAndTint()
	{
		var map = NewMap();
		plain.color = new Color(1, 1, 1, 0.5f);
		Put(map, P(0, 0), plain);
		map.FillTile(P(3, 0), 2, 1, auto, 0, true, false);
		Put(map, P(8, 8), auto);
		Put(map, P(10, 10), plain);
		map.ColorBrushRectangle(new Vector2(10, 10.5f), 0.51f, 0.51f, new Color(0, 0, 1, 1), true);
		map.color = new Color(1, 0, 0, 1);
		Host.Step();

		var chunk = map.GetChunk(0);
		var mesh = chunk.GetComponent<MeshFilter>().sharedMesh;
		// One quad for a whole cell, four quarters where parts or colours differ.
		Assert.Equal(4 + 16 + 16 + 4 + 16, mesh.vertices.Length);
		Assert.Equal(56 / 4 * 6, mesh.triangles.Length);
		// The first vertex is the top-left corner of cell (0, 0).
		Assert.Equal(new Vector3(0, 1, 0), mesh.vertices[0]);
		// The half-pixel inset on a 128 by 64 texture.
		Assert.Equal(new Vector2(0.5f / 128, 1 - 0.5f / 64), mesh.uv[0]);
		// The vertex colour carries the tile colour, not the red map tint.
		Assert.Equal(new Color(1, 1, 1, 0.5f), mesh.colors[0]);
		// Cell (3, 0): its top-left quarter shows part 4.
		Assert.Equal(new Vector3(3, 1, 0), mesh.vertices[4]);
		Assert.Equal(new Vector2(64.5f / 128, 1 - 0.5f / 64), mesh.uv[4]);
		// A lone auto tile is one quad of part 4.
		Assert.Equal(new Vector2(64.5f / 128, 1 - 0.5f / 64), mesh.uv[36]);
		// Vertices 40 to 55 belong to (10, 10). The brushed one is blue with the tile's 0.5 alpha,
		// and vertex 44 is untouched.
		Assert.Equal(new Color(0, 0, 1, 0.5f), mesh.colors[40]);
		Assert.Equal(new Color(1, 1, 1, 0.5f), mesh.colors[44]);

		var block = new MaterialPropertyBlock();
		chunk.GetComponent<MeshRenderer>().GetPropertyBlock(block);
		// The map tint goes onto the renderer's property block under "_Color".
		Assert.Equal(new Color(1, 0, 0, 1), block.GetColor(Shader.PropertyToID("_Color")));
		// A chunk made after the tint gets it too.
		map.Resize(40, 16, Map.HorizontalPivot.Left, Map.VerticalPivot.Bottom);
		// (35, 0) lies beyond the first chunk and makes chunk 1.
		Put(map, P(35, 0), plain);
		Host.Step();
		map.GetChunk(1).GetComponent<MeshRenderer>().GetPropertyBlock(block);
		Assert.Equal(new Color(1, 0, 0, 1), block.GetColor(Shader.PropertyToID("_Color")));
	}

	[Fact]
	public void TileSetsAndSwitchingTheMapsSet()
	{
		var map = NewMap();
		var other = NewSet(2);
		Put(map, P(0, 0), plain);
		Put(map, P(1, 0), rect);
		Put(map, P(2, 0), other.GetTile(0));
		var stamp = map.CreateStamp(P(0, 0), 3, 1);
		map.tileSet = other;
		// plain is at index 1 in both sets and maps to other's tile 1. rect has no counterpart in
		// a two-tile set and becomes null.
		Assert.Same(other.GetTile(1), map.GetTile(P(0, 0)));
		Assert.Null(map.GetTile(P(1, 0)));
		Assert.Same(other.GetTile(1), stamp.cells[0].tile);
		Assert.Null(stamp.cells[1].tile);
		// A tile already in the new set is kept.
		Assert.Same(other.GetTile(0), stamp.cells[2].tile);
		// Cells left without a tile are put and re-tiled around.
		map.PutStamp(P(5, 5), stamp, true, false);
		Put(map, P(6, 6), other.GetTile(0));
		Assert.Same(other.GetTile(1), map.GetTile(P(5, 5)));

		var added = set.AddTile();
		// AddTile appends, so after three tiles it sits at index 3.
		Assert.Same(added, set.GetTile(3));
		Assert.Same(set, added.tileSet);
		var first = set.InsertTile(0);
		Assert.Same(first, set.GetTile(0));
		// InsertTile(0) pushes auto from index 0 to 1.
		Assert.Equal(1, set.IndexOfTile(auto));
		set.RemoveTile(auto);
		Host.Step();
		// Five tiles less the removed auto leave 4, and after the step auto is destroyed.
		Assert.Equal(4, set.tileCount);
		Assert.True(auto == null);
		Assert.Same(plain, set.FindTile("plain"));
		Assert.Null(set.FindTile("auto"));
	}

	[Fact]
	public void OldDataIsUpgradedOnStart()
	{
		// Called only to create the shared set; this map is not used.
		NewMap();
		var map = new GameObject("Old").AddComponent<Map>();
		map.tileSet = set;
		// Version 0 data passes through every upgrade step.
		var cell = new Cell(null, P(3, 3), null) { tileIDObsolete = 1 };
		var fields = BindingFlags.Instance | BindingFlags.NonPublic;
		// The private fields are reached by reflection, so these name strings must match Map's
		// fields.
		typeof(Map).GetField("_SerializeVersion", fields).SetValue(map, 0);
		((List<Cell>)typeof(Map).GetField("_Cells", fields).GetValue(map)).Add(cell);
		Host.Step();
		Assert.Same(cell, map.GetCell(P(3, 3)));
		// The old tile ID 1 resolves to plain, and the cell is bound to the map.
		Assert.Same(plain, cell.tile);
		Assert.Same(map, cell.map);
		// One plain cell gives one quad.
		Assert.Equal(4, map.GetChunk(0).GetComponent<MeshFilter>().sharedMesh.vertices.Length);
	}

	[Fact]
	public void EnableDisableAndDestroyAMap()
	{
		var map = NewMap();
		plain.tileCollider = Collider<TileBoxCollider>();
		auto.tileCollider = Collider<TileBoxCollider>(combine: true);
		Put(map, P(0, 0), plain);
		Put(map, P(2, 0), auto);
		Host.Step();
		var chunk = map.GetChunk(0);
		var merged = map.GetMapCollider(0);
		var box = map.GetCell(P(0, 0)).collider;

		// Disabling the map hides its chunk and merged collider objects, disables its cell
		// colliders and removes it from FindCell.
		map.enabled = false;
		Assert.False(chunk.gameObject.activeSelf);
		Assert.False(merged.gameObject.activeSelf);
		Assert.False(box.enabled);
		Assert.Null(Map.FindCell(new Vector3(0.5f, 0.5f, 0)));
		map.enabled = true;
		Assert.True(chunk.gameObject.activeSelf);
		Assert.True(merged.gameObject.activeSelf);
		Assert.True(box.enabled);
		Assert.NotNull(Map.FindCell(new Vector3(0.5f, 0.5f, 0)));

		var count = Map.mapCount;
		UnityEngine.Object.Destroy(map);
		Host.Step(2);
		// Two steps after Destroy, the map is out of the count and its chunk, merged collider and
		// cell collider are destroyed.
		Assert.Equal(count - 1, Map.mapCount);
		Assert.True(chunk == null);
		Assert.True(merged == null);
		Assert.True(box == null);
	}
}
