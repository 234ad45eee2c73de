// Stand-in for the Unity engine: the Vector3 value type.
using System;

namespace UnityEngine
{
	/// <summary>
	/// No == or != is defined here, unlike Unity's Vector3, which counts vectors as equal within a
	/// 1e-5 distance.
	/// </summary>
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) { this.x = x; this.y = y; z = 0F; }

		public static Vector3 zero => new Vector3(0F, 0F, 0F);
		public static Vector3 one => new Vector3(1F, 1F, 1F);
		public static Vector3 back => new Vector3(0F, 0F, -1F);
		public static Vector3 forward => new Vector3(0F, 0F, 1F);

		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

		/// <summary>Unit vector, or zero when the length is below 1e-5, as in Unity.</summary>
		public Vector3 normalized
		{
			get
			{
				float mag = magnitude;
				return mag > 0.00001F ? new Vector3(x / mag, y / mag, z / mag) : zero;
			}
		}

		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	}
}
