using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a cleared engine and an empty data folder.</summary>
public abstract class HostTest : IDisposable
{
	protected HostTest()
	{
		Host.Reset();
		Host.DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
	}

	public virtual void Dispose()
	{
		Host.Reset();
	}
}
