// Stand-in for the Unity engine: UnityEngine.Profiling.Profiler, whose samples record nothing.
namespace UnityEngine.Profiling
{
	public static class Profiler
	{
		public static void BeginSample(string name) { }
		public static void EndSample() { }
	}
}
