// Stand-in for the Unity engine: Mesh, which keeps the vertex data as set; nothing is drawn.
using System;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = Array.Empty<Vector3>();
        public Vector3[] normals { get; set; } = Array.Empty<Vector3>();
        public Vector4[] tangents { get; set; } = Array.Empty<Vector4>();
        public Color[] colors { get; set; } = Array.Empty<Color>();
        public Vector2[] uv { get; set; } = Array.Empty<Vector2>();
        public Vector2[] uv2 { get; set; } = Array.Empty<Vector2>();
        public Vector2[] uv3 { get; set; } = Array.Empty<Vector2>();
        public int[] triangles { get; set; } = Array.Empty<int>();

        public void MarkDynamic() { }

        public void Clear()
        {
            vertices = Array.Empty<Vector3>();
            normals = Array.Empty<Vector3>();
            tangents = Array.Empty<Vector4>();
            colors = Array.Empty<Color>();
            uv = uv2 = uv3 = Array.Empty<Vector2>();
            triangles = Array.Empty<int>();
        }

        /// <summary>Normals are kept as set; the only caller already sets them for its flat quads.</summary>
        public void RecalculateNormals() { }

        /// <summary>No-op: nothing reads the bounds.</summary>
        public void RecalculateBounds() { }
    }
}
