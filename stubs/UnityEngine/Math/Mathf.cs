// Stand-in for the Unity engine: the Mathf helpers, with Unity's semantics.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;

		public static float Abs(float f) => Math.Abs(f);
		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Cos(float f) => (float)Math.Cos(f);
		/// <summary>Rounds half to even.</summary>
		public static float Round(float f) => (float)Math.Round(f);
		public static int FloorToInt(float f) => (int)Math.Floor(f);
		/// <summary>1 for zero, as in Unity.</summary>
		public static float Sign(float f) => f >= 0F ? 1F : -1F;
		public static int Min(int a, int b) => a < b ? a : b;
		public static int Max(int a, int b) => a > b ? a : b;
		public static float Max(float a, float b) => a > b ? a : b;

		/// <summary>Does not throw when min > max: below min gives min, otherwise above max gives max.</summary>
		public static float Clamp(float value, float min, float max)
		{
			if (value < min) value = min;
			else if (value > max) value = max;
			return value;
		}

		public static float Clamp01(float value) => value < 0F ? 0F : value > 1F ? 1F : value;

		/// <summary>t is clamped to [0, 1].</summary>
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
	}
}
