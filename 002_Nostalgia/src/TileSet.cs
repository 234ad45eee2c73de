/*
 * Asset that owns an ordered list of Tile sub-assets and rebinds cells and stamps to its tiles by
 * index. Tiles are created, inserted and removed with undo records and stored inside this asset.
 * Reattach requests that arrive before OnAfterDeserialize has run are queued and processed there;
 * later requests run at once. Each reattach marks the owning map dirty.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using UnityEngine;

namespace Nostalgia {
  [HelpURLAttribute("http://tilemap-docs.example/en/manual/asset-reference/tile-set")]
  public sealed class TileSet : ScriptableObject, ISerializationCallbackReceiver {
    public Material material;
    [SerializeField]
    private List<Tile> _Tiles = new List<Tile>();

    public int tileCount {get { return _Tiles.Count; }}
    /// <summary>
    /// Out-of-range indices, negative ones included, return null instead of throwing.
    /// </summary>
    public Tile GetTile(int index) {
      if (0<=index && index<_Tiles.Count) {
        return _Tiles[index];
      }
      return null;
    }
    /// <summary>
    /// Linear search returning the first tile with the given name, or null.
    /// </summary>
    public Tile FindTile(string name) {
      var count = _Tiles.Count;
      for (var i=0; i<count; i++) {
        var tile = _Tiles[i];
        if (tile.name == name) return tile;
      }
      return null;
    }
    public int IndexOfTile(Tile tile) {
      return _Tiles.IndexOf(tile);
    }
    private static FieldInfo _TileSetField;
    /// <summary>
    /// Reflection handle to Tile's private _TileSet field, looked up once and cached, so new tiles
    /// can be bound to this set.
    /// </summary>
    private static FieldInfo tileSetField {get {
      if (_TileSetField == null) {
        _TileSetField = typeof(Tile).GetField("_TileSet", BindingFlags.Instance|BindingFlags.NonPublic);
      }
      return _TileSetField;
    }}

    [NonSerialized]
    private bool _Deserialized;
    [NonSerialized]
    private List<Cell> _AttachCells;
    private void ReattachCellInternal(Cell cell) {
      // The index comes from the cell's tile within its own set, or the stored tileIDObsolete when
      // there is no tile; a tile at index 2 elsewhere maps to this set's index 2, while index 7 in
      // a five-tile set clears the tile. Valid indices are written back to tileIDObsolete.
      var tileId = cell.tile != null ? cell.tile.tileSet.IndexOfTile(cell.tile) : cell.tileIDObsolete;
      if (0<=tileId && tileId<_Tiles.Count) {
        cell.tileIDObsolete = tileId;
        cell.tile = _Tiles[tileId];
      } else {
        cell.tile = null;
      }
      cell.map.SetDirty();
    }
    public void ReattachCell(Cell cell) {
      // Before OnAfterDeserialize has run, the cell is only queued; that method drains the queue.
      if (_Deserialized) {
        ReattachCellInternal(cell);
      } else {
        if (_AttachCells == null) {
          _AttachCells = new List<Cell>();
        }
        _AttachCells.Add(cell);
      }
    }
    [NonSerialized]
    private List<Stamp> _AttachStamps;
    private void ReattachStampInternal(Stamp stamp) {
      var count = stamp.cells.Count;
      for (var i=0; i<count; i++) {
        var scell = stamp.cells[i];
        var tileId = -1;
        // Each tile is mapped by its index in its own set, as for cells.
        if (scell.tile != null) {
          // Stamp cells without a tile, or with an index past this set's count, become null;
          // unlike cells there is no stored fallback id.
          tileId = scell.tile.tileSet._Tiles.IndexOf(scell.tile);
        }
        if (0<=tileId && tileId<_Tiles.Count) {
          scell.tile = _Tiles[tileId];
        } else {
          scell.tile = null;
        }
      }
      stamp.map.SetDirty();
    }
    public void ReattachStamp(Stamp stamp) {
      if (_Deserialized) {
        ReattachStampInternal(stamp);
      } else {
        if (_AttachStamps == null) {
          _AttachStamps = new List<Stamp>();
        }
        _AttachStamps.Add(stamp);
      }
    }

    public Tile AddTile() {
      var tile = ScriptableObject.CreateInstance<Tile>();
      tile.hideFlags |= HideFlags.HideInHierarchy;
      tileSetField.SetValue(tile, this);
      // Undo records are made before _Tiles changes, so the recorded state is the one before the
      // add.
      ComponentUtility.RegisterCreatedObjectUndo(tile, "Add Tile");
      ComponentUtility.RegisterCompleteObjectUndo(this, "Add Tile");
      _Tiles.Add(tile);
      ComponentUtility.AddObjectToAsset(tile, this);
      ComponentUtility.SetDirty(this);
      return tile;
    }
    public Tile InsertTile(int index) {
      var tile = ScriptableObject.CreateInstance<Tile>();
      tile.hideFlags |= HideFlags.HideInHierarchy;
      tileSetField.SetValue(tile, this);
      ComponentUtility.RegisterCreatedObjectUndo(tile, "Add Tile");
      ComponentUtility.RecordObject(this, "Add Tile");
      // index must lie in 0..tileCount, as List.Insert requires; later tiles shift up by one.
      _Tiles.Insert(index, tile);
      ComponentUtility.AddObjectToAsset(tile, this);
      ComponentUtility.SetDirty(this);
      return tile;
    }
    public void RemoveTile(Tile tile) {
      ComponentUtility.RegisterCompleteObjectUndo(this, "Remove Tile");
      // The tile is destroyed only if it was in this set; otherwise the list is unchanged, though
      // the undo record is still made.
      if (_Tiles.Remove(tile)) {
        ComponentUtility.Destroy(tile);
        ComponentUtility.SetDirty(this);
      }
    }

    public void OnBeforeSerialize() {
    }
    /// <summary>
    /// Queued cells, then stamps, are reattached in arrival order and the queues dropped; setting
    /// _Deserialized afterward makes later requests run immediately.
    /// </summary>
    public void OnAfterDeserialize() {
      if (_AttachCells != null) {
        var count = _AttachCells.Count;
        for (int i=0; i<count; ++i) {
          var cell = _AttachCells[i];
          ReattachCellInternal(cell);
        }
        _AttachCells.Clear();
        _AttachCells = null;
      }
      if (_AttachStamps != null) {
        var count = _AttachStamps.Count;
        for (int i=0; i<count; ++i) {
          var stamp = _AttachStamps[i];
          ReattachStampInternal(stamp);
        }
        _AttachStamps.Clear();
        _AttachStamps = null;
      }
      _Deserialized = true;
    }
  }
}
