using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a clean engine and a fresh, empty save folder.
public abstract class GameTest : IDisposable
{
	protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), "program-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", saveFolder);
		Host.reset();
	}

	protected string savePath(string name) => Path.Combine(saveFolder, name);

	protected static void frames(int count)
	{
		for (int i = 0; i < count; i++) Host.frame();
	}

	public void Dispose()
	{
		Host.reset();
		Directory.Delete(saveFolder, true);
	}
}
