// Stand-in for the Unity engine: UnityEngine.Random, on a System.Random seeded once per process.
namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random rng = new System.Random();

		/// <summary>The maximum is excluded.</summary>
		public static int Range(int min, int max) => rng.Next(min, max);
	}
}
