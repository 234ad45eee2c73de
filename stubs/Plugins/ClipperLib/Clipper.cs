// Replaces the ClipperLib polygon library that Nostalgia bundles: Orientation and a union, handed on to Clipper2.
using System.Collections.Generic;
using Clipper2Lib;
using UnityEngine;

namespace Nostalgia.ClipperLib
{
    public static class Clipper
    {
        /// <summary>True when the signed area is ≥ 0 (counter-clockwise with y up), as in Clipper.</summary>
        public static bool Orientation(List<Vector2> poly) { return Clipper2Lib.Clipper.IsPositive(ToPath(poly)); }

        /// <summary>Union with non-zero fill; the result may contain holes (paths of the other orientation).</summary>
        public static List<List<Vector2>> Union(List<List<Vector2>> polygons)
        {
            var paths = new PathsD();
            foreach (var poly in polygons) paths.Add(ToPath(poly));
            // ClipperLib drops collinear points by default; Clipper2 keeps them unless told.
            var clipper = new ClipperD { PreserveCollinear = false };
            clipper.AddSubject(paths);
            var union = new PathsD();
            clipper.Execute(ClipType.Union, FillRule.NonZero, union);
            var result = new List<List<Vector2>>();
            foreach (var path in union)
            {
                var poly = new List<Vector2>();
                foreach (var pt in path) poly.Add(new Vector2((float)pt.x, (float)pt.y));
                result.Add(poly);
            }
            return result;
        }

        static PathD ToPath(List<Vector2> poly)
        {
            var path = new PathD(poly.Count);
            foreach (var v in poly) path.Add(new PointD(v.x, v.y));
            return path;
        }
    }
}
