using System;
using System.IO;
using System.Reflection;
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
		Directory.CreateDirectory(saveFolder);
		Host.reset();
		// A fresh app's store: BundleSettings keeps it in statics that outlive Host.reset, with an
		// earlier test's BundleSettings as its listener. Emptied, setData sets up one for this test.
		foreach (string store in new[] { "m_StoreController", "m_StoreExtensionProvider" })
			typeof(BundleSettings).GetField(store, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
	}

	protected string savePath(string name) => Path.Combine(saveFolder, name);

	protected static void frames(int count)
	{
		for (int i = 0; i < count; i++) Host.frame();
	}

	// The prefab list that tells track pieces from vehicles, holding these; Instances sets its static in Start.
	protected static void trackPieces(params string[] names)
	{
		GameObject holder = new GameObject("Instances");
		holder.SetActive(false);
		holder.AddComponent<Instances>().itemList = Array.ConvertAll(names, n => new GameObject(n));
		holder.SetActive(true);
		Host.frame();
	}

	// No script threw: the engine logs "Exception: ", the start's taps log "Error: ".
	protected static void noExceptions()
	{
		Assert.DoesNotContain(Host.log, line => line.StartsWith("Exception: ") || line.StartsWith("Error: "));
	}

	public void Dispose()
	{
		Host.reset();
		Directory.Delete(saveFolder, true);
	}
}
