/*
 * Tile collider that keeps an EdgeCollider2D's points equal to its point list, adding the first
 * point again at the end when loop is set so the edge closes.
 */
using UnityEngine;

namespace Nostalgia {
  public sealed class TileEdgeCollider : TileCollider<EdgeCollider2D> {
    public bool loop = true;
    public Vector2[] points = new Vector2[] {
      new Vector2(-0.5f, 0.5f),
      new Vector2(0.5f, 0.5f),
      new Vector2(0.5f, -0.5f),
      new Vector2(-0.5f, -0.5f),
    };

    /// <summary>
    /// With loop, four points expect five collider points, the fifth compared with points[0]
    /// through i % count.
    /// </summary>
    private bool IsDifferent(EdgeCollider2D edgeCollider) {
      var count = points.Length;
      var count2 = count;
      if (loop) {
        count2++;
      }
      if (count2 != edgeCollider.points.Length) return true;
      for (var i=0; i<count2; i++) {
        var ii = i % count;
        if (points[ii] != edgeCollider.points[i]) return true;
      }
      return false;
    }
    protected override bool UpdateColliderProperty(Collider2D collider) {
      var edgeCollider = collider as EdgeCollider2D;
      if (IsDifferent(edgeCollider)) {
        // For the default square, points2 becomes the four corners followed by the first corner
        // again.
        if (loop) {
          var count = points.Length;
          var count2 = count;
          if (loop) {
            count2++;
          }
          var points2 = new Vector2[count2];
          for (var i=0; i<count2; i++) {
            var ii = i % count;
            points2[i] = points[ii];
          }
          edgeCollider.points = points2;
        } else {
          edgeCollider.points = points;
        }
        return true;
      }
      return false;
    }
    /// <summary>
    /// An update is needed when the base check asks for one or the collider's points no longer
    /// match the expected list.
    /// </summary>
    public override bool IsUpdateCollider(Collider2D collider, Vector2 cellPos) {
      if (base.IsUpdateCollider(collider, cellPos)) return true;
      var edgeCollider = collider as EdgeCollider2D;
      return IsDifferent(edgeCollider);
    }
  }
}
