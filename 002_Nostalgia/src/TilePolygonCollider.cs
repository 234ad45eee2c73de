/*
 * Tile collider that copies a list of point paths into a PolygonCollider2D and also supplies them,
 * moved to a cell, as polygons with orientation normalized by Clipper.Orientation.
 */
using System.Collections.Generic;
using UnityEngine;
using Nostalgia.ClipperLib;

namespace Nostalgia {
  public sealed class TilePolygonCollider : TileCollider<PolygonCollider2D> {
    [System.Serializable]
    public class Path {
      public Vector2[] points = new Vector2[] {
        new Vector2(-0.5f, 0.5f),
        new Vector2(0.5f, 0.5f),
        new Vector2(0.5f, -0.5f),
        new Vector2(-0.5f, -0.5f),
      };
    }
    /// <summary>
    /// Defaults to one unit square centered on the cell.
    /// </summary>
    public Path[] paths = new Path[] {new Path()};

    /// <summary>
    /// A change is reported when the path count, any path's length or any point differs; Vector2
    /// equality allows Unity's small tolerance.
    /// </summary>
    private bool IsDifferent(PolygonCollider2D polygonCollider) {
      if (paths.Length != polygonCollider.pathCount) return true;
      var count = paths.Length;
      for (var j=0; j<count; j++) {
        var path = paths[j];
        var points = polygonCollider.GetPath(j);
        var count2 = path.points.Length;
        if (count2 != points.Length) return true;
        for (var i=0; i<count2; i++) {
          if (path.points[i] != points[i]) return true;
        }
      }
      return false;
    }
    public override void GetPolygons(Vector2 cellPos, List<List<Vector2>> polygons) {
      // Example: the default square at cell (2, 3) with zero offset spans x 1.5..2.5 and y
      // 2.5..3.5.
      var offsetPos = cellPos + offset;
      foreach (var path in paths) {
        var path2 = new List<Vector2>();
        var count = path.points.Length;
        for (var i=0; i<count; i++) {
          path2.Add(path.points[i] + offsetPos);
        }
        // Paths failing the orientation test are reversed so every emitted polygon has the same
        // winding, whatever order the points were entered in.
        if (!Clipper.Orientation(path2)) {
          path2.Reverse();
        }
        polygons.Add(path2);
      }
    }
    protected override bool UpdateColliderProperty(Collider2D collider) {
      var polygonCollider = collider as PolygonCollider2D;
      if (IsDifferent(polygonCollider)) {
        var count = paths.Length;
        // Setting pathCount first sizes the collider before SetPath fills each index.
        polygonCollider.pathCount = count;
        for (var j=0; j<count; j++) {
          var path = paths[j];
          polygonCollider.SetPath(j, path.points);
        }
        return true;
      }
      return false;
    }
    /// <summary>
    /// An update is needed when the base check asks for one or the collider's paths no longer match
    /// paths.
    /// </summary>
    public override bool IsUpdateCollider(Collider2D collider, Vector2 cellPos) {
      if (base.IsUpdateCollider(collider, cellPos)) return true;
      var polygonCollider = collider as PolygonCollider2D;
      return IsDifferent(polygonCollider);
    }
  }
}
