/*
 * Checks the level files in the save folder and the overview and level screens built on them. It
 * covers numbering a new level, deleting and resetting from trash mode, opening a starter level,
 * the scene rotation for new levels, and saving on leaving, on pause or directly. The helpers
 * build placed pieces and vehicles by hand, and they flatten saved grid data into strings so a
 * whole list compares in one assert.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : SceneTest
{
	/// <summary>
	/// Reads the shipped copy of a content file from the test output's Resources/AppContent folder,
	/// which is what saved files are compared against.
	/// </summary>
	static string shipped(string path) => File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "AppContent", path));

	/// <summary>
	/// Compares parsed trees rather than text, so whitespace in either file doesn't change the
	/// result.
	/// </summary>
	static bool sameXml(string expected, string file) => XNode.DeepEquals(XDocument.Parse(expected), XDocument.Load(file));

	// The overview, then a tap on a level's tile: the level opens in the start's scene.
	static void openLevel(string level)
	{
		openLevelOverview();
		Example.tap(level);
		frames(120);
	}

	// The active vehicle: the level's car.
	static WheelVehicle car() => Main.touchManager.activeVehicle;

	// The loaded thumbnail that a level's tile shows.
	static Texture2D thumbnail(string level) => tile(level).image.sprite.texture;

	// A placed track piece.
	static ColliderItem piece(string name, float x, float y, int tile, int tunnel, string deco)
	{
		GameObject g = new GameObject(name);
		// The object stays inactive while the component, its holders and its renderer are
		// attached, so they are in place before the object first wakes on reactivation.
		g.SetActive(false);
		ColliderItem item = g.AddComponent<ColliderItem>();
		item.imageHolder = new GameObject("ImageHolder").transform;
		item.rayHolder = new GameObject("RayHolder").transform;
		item.renderer = g.AddComponent<SpriteRenderer>();
		g.SetActive(true);
		// Grid cells may be fractional here so that the save test can show how they are stored.
		item.gridID = new Vector2(x, y);
		item.tileID = tile;
		item.tunnelID = tunnel;
		item.decoName = deco;
		return item;
	}

	// A placed vehicle: its body under an object with the vehicle's name.
	static void vehicle(string name, Vector3 position, float rotation, string direction, bool active, bool hiddenByMission)
	{
		GameObject body = new GameObject("body");
		// The name goes on the parent and the component on its child body; the saved car reads
		// back as Jeep, not body.
		body.transform.SetParent(new GameObject(name).transform);
		WheelVehicle v = body.AddComponent<WheelVehicle>();
		body.transform.position = position;
		body.transform.rotation = Quaternion.Euler(0, 0, rotation);
		v.direction = direction;
		v.active = active;
		v.isHiddenByMission = hiddenByMission;
		// Registered so that the save below writes this hand-built vehicle with the loaded ones.
		Vehicles.register(v);
	}

	/// <summary>
	/// Rotation is rounded to whole degrees so that float noise in the Euler angle doesn't break
	/// the string.
	/// </summary>
	static string[] cars(GridData level) => level.cars.Select(c => $"{c.name} {c.xPos} {c.yPos} {Math.Round(c.rotation)} {c.direction} {c.active}").ToArray();

	static string[] items(GridData level) => level.items.Select(i => $"{i.name} {i.xPos} {i.yPos} {i.tile} {i.tunnelID} {i.decoName}").ToArray();

	[Fact]
	public void newLevelIsWrittenFromTheDefaultAboveEverySavedNumber()
	{
		// A returning player (the starters copied before) with saved levels, the highest written between
		// the others.
		File.WriteAllText(savePath("globalSettings.xml"), "<data currentSceneID=\"1\" musicLoops=\"true\" predefinedLevelUpdate=\"true\" />");
		// Numbers with gaps, out of order; the highest, at index 3, is the one the new number must
		// follow.
		string[] saved = { "0000003", "0000007", "0000001", "0000012", "0000010", "0000005" };
		void write(string level) => File.WriteAllText(savePath(level + ".xml"), "<data driver=\"" + level + "\" />");
		foreach (string level in saved)
			write(level);
		// The old fault kept the number the folder lists last: whatever this file system's order, the
		// highest is not that one (a folder that lists by name puts it last, where the old code was right).
		string lastListed() => new DirectoryInfo(saveFolder).GetFiles("0*.xml").Last().Name;
		// While the highest number is also the last one listed, it is replaced by the next number
		// up, for at most 20 tries. For example, 0000012 becomes 0000013. Only a search for the
		// maximum then gives the expected number.
		for (int tries = 0; tries < 20 && lastListed() == saved[3] + ".xml"; tries++) {
			File.Delete(savePath(saved[3] + ".xml"));
			saved[3] = "00000" + (int.Parse(saved[3]) + 1);
			write(saved[3]);
		}
		// One above the highest: 0000012 gives 0000013.
		string expected = "00000" + (int.Parse(saved[3]) + 1);
		start();

		Main.levelManager.creatNewLevel();
		// The new file matches the shipped default, and the loop checks that every older file
		// keeps its own content.
		Assert.True(sameXml(shipped("Default_Level.xml"), savePath(expected + ".xml")));
		foreach (string level in saved)
			Assert.Equal("<data driver=\"" + level + "\" />", File.ReadAllText(savePath(level + ".xml")));
		// Compared without regard to order: each saved number plus the new one.
		Assert.Equal(saved.Append(expected).OrderBy(n => n), Main.levelManager.levelList.OrderBy(n => n));
		Assert.NotNull(tile(expected));
		noExceptions();
	}

	[Fact]
	public void deleteLevelRemovesItsFilesAndItsTile()
	{
		File.WriteAllText(savePath("0000003.xml"), shipped("Default_Level.xml"));
		File.WriteAllBytes(savePath("0000003_Texture.jpg"), new Texture2D(4, 4).EncodeToJPG(60));
		openLevelOverview();

		Example.tap("TrashButton");
		Example.tap("0000003/DeleteButton");		// the first tap arms it
		Example.tap("0000003/DeleteButton");
		// The level file, its thumbnail, its list entry and its tile are all removed.
		Assert.False(File.Exists(savePath("0000003.xml")));
		Assert.False(File.Exists(savePath("0000003_Texture.jpg")));
		Assert.DoesNotContain("0000003", Main.levelManager.levelList);
		Assert.Null(tile("0000003"));
		noExceptions();
	}

	[Fact]
	public void resetBringsAStarterLevelBackFromItsOrigin()
	{
		openLevelOverview();
		// The player has cleared the starter level's track, and its thumbnail is gone.
		XDocument edited = XDocument.Load(savePath("0000001.xml"));
		edited.Root.Element("grid").RemoveNodes();
		edited.Save(savePath("0000001.xml"));
		File.Delete(savePath("0000001_Texture.jpg"));
		// Keeps the tile's texture from before the reset, to show afterwards that a different one
		// was loaded.
		Texture2D shown = thumbnail("0000001");

		Example.tap("TrashButton");
		Example.tap("0000001/ResetButton");		// the first tap arms it
		Example.tap("0000001/ResetButton");
		// The file matches the shipped Level01 again, and its thumbnail is written back.
		Assert.True(sameXml(shipped("PredefinedLevel/Level01.xml"), savePath("0000001.xml")));
		Assert.True(File.Exists(savePath("0000001_Texture.jpg")));
		Assert.NotSame(shown, thumbnail("0000001"));		// the tile has loaded it
		// Unity's existence check: the new thumbnail is a live texture.
		Assert.True(thumbnail("0000001"));
		noExceptions();
	}

	[Fact]
	public void aStarterLevelOpensWithItsPiecesInTheirCellsAndItsCar()
	{
		openLevel("0000001");
		Assert.Equal(UI.State.level, UI.state);
		// Pieces in load order, each with its grid cell.
		Assert.Equal(new[] { "Lane 0 0", "RampRight 1 0", "KickerRight 2 1" }, Main.grid.items.Select(i => $"{i.name} {i.gridID.x} {i.gridID.y}"));
		Assert.Equal("Pickup", car().vehicleName);
		Assert.Equal(10, Main.grid.stars.Count);
		noExceptions();
	}

	[Fact]
	public void aNewLevelTakesTheNextSceneAndIsSavedOnLeaving()
	{
		openLevel("newLevel");
		Assert.Equal(UI.State.level, UI.state);
		// With no settings file written, the new level takes Scene02 and the saved counter becomes
		// 2.
		Assert.Equal("Scene02", Main.grid.gridData.scene);
		// A fractional position: the reload below reads back only its whole part, 12.
		car().transform.position = new Vector3(12.5f, 6.5f, 0);

		Example.tap("HomeButton");
		frames(180);
		Assert.Equal(UI.State.levelOverview, UI.state);
		// Leaving through home saves the level as 0000003, after the two starters, and writes its
		// thumbnail and the score file.
		Assert.Equal(380, thumbnail("0000003").width);
		Assert.True(File.Exists(savePath("score.xml")));
		GlobalSettings.loadData();
		Assert.Equal(2, GlobalSettings.data.currentSceneID);

		Example.tap("0000003");
		frames(120);
		Assert.Equal("Scene02", Main.grid.gridData.scene);
		Assert.Equal(12, (int)car().transform.position.x);
		noExceptions();
	}

	[Fact]
	public void aNewLevelAfterTheLastSceneTakesTheFirst()
	{
		// Counter at 3: the next new level wraps around to Scene01.
		File.WriteAllText(savePath("globalSettings.xml"), "<data currentSceneID=\"3\" musicLoops=\"true\" predefinedLevelUpdate=\"false\" />");
		openLevel("newLevel");
		Assert.Equal("Scene01", Main.grid.gridData.scene);
		noExceptions();
	}

	[Fact]
	public void pauseInALevelSavesIt()
	{
		openLevel("0000001");
		car().transform.position = new Vector3(20.5f, 8.5f, 0);

		Example.pause();
		// The pause writes x 20.5 as "20".
		Assert.Equal("20", XDocument.Load(savePath("0000001.xml")).Root.Element("cars").Element("car").Attribute("xPos").Value);
		noExceptions();
	}

	[Fact]
	public void saveWritesWhatIsPlacedAndLoadReadsTheSameBack()
	{
		openLevel("0000001");
		LevelManager levels = Main.levelManager;
		// Added straight to the grid's list, with fractional cells, tile 3, tunnel 2 and a
		// decoration.
		Main.grid.items.Add(piece("Tunnel", 2.7f, -1.2f, 3, 2, "Bush"));
		car().transform.position = new Vector3(3.7f, -2.6f, 0);
		car().transform.rotation = Quaternion.Euler(0, 0, -10f);
		car().direction = "left";
		car().active = false;
		vehicle("Jeep", new Vector3(1f, 1f, 0), 0f, "right", false, true);		// hidden by a mission: saved active

		levels.saveOnlyLevelData();
		levels.loadLevel("0000001", true);
		// Cells come back truncated toward zero: 2.7 and -1.2 read as 2 and -1.
		Assert.Equal(new[] { "Lane 0 0 0 0 none", "RampRight 1 0 0 0 none", "KickerRight 2 1 0 0 none", "Tunnel 2 -1 3 2 Bush" }, items(levels.gridData));
		// The Pickup reads back 3 and -2 from 3.7 and -2.6, with -10 degrees as 350, and stays
		// inactive; the Jeep was set inactive but reads back True.
		Assert.Equal(new[] { "Pickup 3 -2 350 left False", "Jeep 1 1 0 right True" }, cars(levels.gridData));
		noExceptions();
	}

	[Fact]
	public void moveToZoomShowsTheZoomItIsGiven()
	{
		openLevel("0000001");
		// Ten more than the current value, so the assert can't pass on an unchanged view.
		float fov = Camera.main.fieldOfView + 10;
		Main.cameraController.moveToZoom(fov);
		Assert.Equal(fov, Camera.main.fieldOfView);
		noExceptions();
	}
}
