using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : SceneTest
{
	static string shipped(string path) => File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "AppContent", path));

	static bool sameXml(string expected, string file) => XNode.DeepEquals(XDocument.Parse(expected), XDocument.Load(file));

	static bool isJpeg(string file) => File.ReadAllBytes(file).Take(2).SequenceEqual(new byte[] { 0xFF, 0xD8 });

	// The scene, and what loading a level needs beyond it: three scene prefabs with their borders, the
	// vehicle holder, the camera controller and an empty prefab list.
	static void levelScene()
	{
		start();
		Main.grid.scenes = Enumerable.Range(1, 3).Select(i => {
			GameObject prefab = new GameObject("Scene0" + i);
			Scene scene = prefab.AddComponent<Scene>();
			scene.leftBorder = new GameObject("LeftBorder").transform;
			scene.rightBorder = new GameObject("RightBorder").transform;
			return prefab;
		}).ToList();
		Main.grid.vehicleHolder = new GameObject("VehicleHolder").transform;
		Main.cameraController = Main.grid.gameObject.AddComponent<CameraController>();
		trackPieces();
		Main.levelPanel.isExistingLevel = true;
	}

	// A placed track piece.
	static ColliderItem piece(string name, float x, float y, int tile, int tunnel, string deco)
	{
		GameObject g = new GameObject(name);
		g.SetActive(false);
		ColliderItem item = g.AddComponent<ColliderItem>();
		item.imageHolder = new GameObject("ImageHolder").transform;
		item.rayHolder = new GameObject("RayHolder").transform;
		item.renderer = g.AddComponent<SpriteRenderer>();
		g.SetActive(true);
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
		body.transform.SetParent(new GameObject(name).transform);
		WheelVehicle v = body.AddComponent<WheelVehicle>();
		body.transform.position = position;
		body.transform.rotation = Quaternion.Euler(0, 0, rotation);
		v.direction = direction;
		v.active = active;
		v.isHiddenByMission = hiddenByMission;
		Vehicles.register(v);
	}

	static string[] cars(GridData level) => level.cars.Select(c => $"{c.name} {c.xPos} {c.yPos} {Math.Round(c.rotation)} {c.direction} {c.active}").ToArray();

	static string[] items(GridData level) => level.items.Select(i => $"{i.name} {i.xPos} {i.yPos} {i.tile} {i.tunnelID} {i.decoName}").ToArray();

	[Fact]
	public void newLevelIsWrittenFromTheDefaultAboveEverySavedNumber()
	{
		// A returning player (the starters copied before) with levels that the folder may list in any order.
		File.WriteAllText(savePath("globalSettings.xml"), "<data currentSceneID=\"1\" musicLoops=\"true\" predefinedLevelUpdate=\"true\" />");
		string[] saved = { "0000003", "0000012", "0000007", "0000001", "0000010", "0000005" };
		foreach (string level in saved)
			File.WriteAllText(savePath(level + ".xml"), "<data driver=\"" + level + "\" />");
		start();

		Main.levelManager.creatNewLevel();
		Assert.True(sameXml(shipped("Default_Level.xml"), savePath("0000013.xml")));
		foreach (string level in saved)
			Assert.Equal("<data driver=\"" + level + "\" />", File.ReadAllText(savePath(level + ".xml")));
		Assert.Equal(saved.Append("0000013").OrderBy(n => n), Main.levelManager.levelList.OrderBy(n => n));
		Assert.NotNull(tile("0000013"));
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

		Example.tap("TrashButton");
		Example.tap("0000001/ResetButton");		// the first tap arms it
		Example.tap("0000001/ResetButton");
		Assert.True(sameXml(shipped("PredefinedLevel/Level01.xml"), savePath("0000001.xml")));
		Assert.True(isJpeg(savePath("0000001_Texture.jpg")));
		noExceptions();
	}

	[Fact]
	public void loadLevelReadsTheLevelBackAndANewLevelStepsTheSceneId()
	{
		levelScene();
		LevelManager levels = Main.levelManager;
		levels.loadLevel("0000001", true);
		Assert.Equal(new[] { "Pickup 0 1 0 right True" }, cars(levels.gridData));
		Assert.Equal(new[] { "Lane 0 0 0 0 none", "RampRight 1 0 0 0 none", "KickerRight 2 1 0 0 none" }, items(levels.gridData));
		Assert.Equal("Scene01", levels.gridData.scene);

		// A new level takes the next of the three scenes, and the first after the last.
		Main.levelPanel.isExistingLevel = false;
		string[] scenes = new[] { "0000002", "0000001", "0000002" }.Select(level => {
			levels.loadLevel(level, true);
			return levels.gridData.scene;
		}).ToArray();
		Assert.Equal(new[] { "Scene02", "Scene03", "Scene01" }, scenes);
		GlobalSettings.loadData();
		Assert.Equal(1, GlobalSettings.data.currentSceneID);
		noExceptions();
	}

	[Fact]
	public void saveWritesWhatIsPlacedAndLoadReadsTheSameBack()
	{
		levelScene();
		LevelManager levels = Main.levelManager;
		levels.loadLevel("0000001", true);
		Main.grid.items.Add(piece("Tunnel", 2.7f, -1.2f, 3, 2, "Bush"));
		Main.grid.items.Add(piece("Lane", 0f, 4f, 0, 0, "none"));
		vehicle("Pickup", new Vector3(3.7f, -2.6f, 0), -10f, "left", false, false);
		vehicle("Jeep", new Vector3(1f, 1f, 0), 0f, "right", false, true);		// hidden by a mission: saved active

		levels.saveOnlyLevelData();
		levels.loadLevel("0000001", true);
		Assert.Equal(new[] { "Tunnel 2 -1 3 2 Bush", "Lane 0 4 0 0 none" }, items(levels.gridData));
		Assert.Equal(new[] { "Pickup 3 -2 350 left False", "Jeep 1 1 0 right True" }, cars(levels.gridData));
		noExceptions();
	}
}
