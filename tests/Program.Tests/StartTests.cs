/*
 * Checks start-up. The first start loads the default score and settings with the bundle locked,
 * and it copies the two starter levels with their thumbnails, which a second start doesn't copy
 * again. Damaged save files are replaced by shipped defaults, and the start button leads to the
 * overview and back.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

public class StartTests : SceneTest
{
	[Fact]
	public void firstStartLoadsTheDataAndCopiesTheStarterLevelsOnce()
	{
		start();
		Assert.Equal(1, ScoreData.data.score.currentTask);
		Assert.Equal("Pickup", ScoreData.data.cars.Single().name);
		Assert.True(GlobalSettings.data.musicLoops);
		Assert.False(BundleSettings.unlocked);
		Assert.Equal("Restore purchase", UI.instance.bundlePreviewPanel.restorePurchaseButton.label.text);
		Assert.Equal("ALL PIECES AND CARS", UI.instance.openIPAButton.label.text);
		string[] levels = { "0000001", "0000002" };
		Assert.Equal(levels, Main.levelManager.levelList.OrderBy(n => n));
		for (int i = 0; i < 2; i++) {
			// Each copy records the shipped starter it came from: 0000001 from Level01 and 0000002
			// from Level02.
			Assert.Equal("Level0" + (i + 1), XDocument.Load(savePath(levels[i] + ".xml")).Root.Attribute("originLevel").Value);
			Assert.True(File.Exists(savePath(levels[i] + "_Texture.jpg")));
			Assert.Equal(16, tile(levels[i]).image.sprite.texture.width);		// the shipped 16x16 image, not the 4x4 placeholder
		}
		noExceptions();

		// The next start copies nothing.
		Host.reset();
		start();
		Assert.Equal(levels, Main.levelManager.levelList.OrderBy(n => n));
		Assert.Equal(7, Directory.GetFiles(saveFolder).Length);
	}

	[Fact]
	public void damagedSaveFilesAreReplacedByTheShippedDefaultsAndReadAgain()
	{
		string[] files = { "score.xml", "globalSettings.xml", "bundleSettings.xml" };
		// Each of the three files gets cut-off XML that can't be parsed.
		foreach (string name in files)
			File.WriteAllText(savePath(name), "<data><bundles><bundle name=");

		ScoreData.loadData();
		GlobalSettings.loadData();
		new GameObject("BundleSettings").AddComponent<BundleSettings>();
		BundleSettings.setData();

		Assert.Equal(1, ScoreData.data.score.currentTask);
		Assert.Equal("Pickup", ScoreData.data.cars.Single().name);
		Assert.True(GlobalSettings.data.musicLoops);
		// The default settings give predefinedLevelUpdate as false.
		Assert.False(GlobalSettings.data.predefinedLevelUpdate);
		Assert.Equal("CyraliaCars_Fullversion", BundleSettings.data.bundles.Single().name);
		Assert.False(BundleSettings.unlocked);
		foreach (string name in files)
			XDocument.Load(savePath(name));		// each file is whole again
		noExceptions();
	}

	[Fact]
	public void startButtonOpensTheLevelOverviewAndBackReturnsToTheStartPage()
	{
		openLevelOverview();
		Assert.Equal(UI.State.levelOverview, UI.state);
		Assert.NotNull(tile("newLevel"));
		Assert.True(Main.levelPanel.gameObject.activeInHierarchy);

		// Back returns to the start page, where the start button is found again.
		Example.back();
		Assert.Equal(UI.State.startpage, UI.state);
		Assert.NotNull(GameObject.Find("StartButton"));
		noExceptions();
	}
}
