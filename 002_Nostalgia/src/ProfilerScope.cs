using System;
using UnityEngine.Profiling;

namespace Nostalgia
{
	/// <summary>
	/// Opens a profiler sample for the length of a using block.
	/// </summary>
	public struct ProfilerScope : IDisposable
	{
		public ProfilerScope(string name)
		{
			Profiler.BeginSample(name);
		}

		public void Dispose()
		{
			Profiler.EndSample();
		}
	}
}
