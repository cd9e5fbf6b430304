/*
 * Drives the level editor through Example's taps and touches and through counted frames, then
 * checks the result in three places: the pieces and cars in memory, the level file 0000001.xml,
 * and the scene after a fresh start. placed() and saved() both turn pieces into sorted "name x,y"
 * strings, so the grid and the file compare as equal arrays. The file is only written once
 * EditorBackButton is tapped, except for the zoom, which writes at once. A check after reopen()
 * therefore shows what reached the disk, not what stayed in memory.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// Editing a level through the start's scene, its taps and touches. Level 0000001 holds a Lane in
// cell (0,0), a RampRight in (1,0), a KickerRight in (2,1) and the Pickup.
public class EditorTests : SceneTest
{
	/// <summary>
	/// Frames at 60 per second, rounded: 0.5 s gives 30 frames, 0.3 s gives 18, 0.1 s gives 6.
	/// </summary>
	static void seconds(float s) => frames((int)System.Math.Round(s * 60));

	/// <summary>
	/// Level overview, then the level's button, then four seconds (240 frames) before anything else
	/// is touched.
	/// </summary>
	static void openLevel()
	{
		openLevelOverview();
		Example.tap("0000001");
		seconds(4);
	}

	static void openEditor()
	{
		openLevel();
		Example.tap("EditModeButton");
	}

	// A fresh start on the same save folder, the level opened again.
	static void reopen()
	{
		// Host.reset keeps the save folder that GameTest chose, so the level that opens next is
		// built only from what was written to it.
		Host.reset();
		openLevel();
	}

	// The middle of a cell (or a point in it, fx and fy from its corner), in screen pixels.
	static Vector2 cell(int x, int y, float fx = 0.5f, float fy = 0.5f) =>
		Camera.main.WorldToScreenPoint(new Vector3((x + fx) * Main.gridWidth, (y + fy) * Main.gridWidth, 0));

	/// <summary>
	/// on names the object the touch starts on and is passed on to Example.touch; up takes no
	/// point.
	/// </summary>
	static void down(Vector2 p, string on = null) => Example.touch("down", p.x, p.y, on);
	static void move(Vector2 p) => Example.touch("move", p.x, p.y);
	static void up() => Example.touch("up");

	/// <summary>
	/// No frames run between down and up, so this counts as a tap, not a hold.
	/// </summary>
	static void tapCell(int x, int y)
	{
		down(cell(x, y));
		up();
	}

	// The pieces on the grid and in the level file, as "name x,y".
	static string[] placed() => Main.grid.items.Where(i => i).Select(i => i.name + " " + i.gridID.x + "," + i.gridID.y).OrderBy(s => s).ToArray();

	/// <summary>
	/// Reads the grid's item elements with their xPos and yPos attributes. It sorts them the same
	/// way as placed(), so file order does not matter.
	/// </summary>
	string[] saved() => XDocument.Load(savePath("0000001.xml")).Root.Element("grid").Elements("item")
		.Select(e => e.Attribute("name").Value + " " + e.Attribute("xPos").Value + "," + e.Attribute("yPos").Value).OrderBy(s => s).ToArray();

	/// <summary>
	/// Gives null when no car element has the name; SingleOrDefault throws if two do.
	/// </summary>
	XElement savedCar(string name) => XDocument.Load(savePath("0000001.xml")).Root.Element("cars").Elements("car").SingleOrDefault(c => c.Attribute("name").Value == name);

	static WheelVehicle car(string name) => Vehicles.getVehicleInScene(name);

	// The pieces placed, then saved by going back to play, then read back by a fresh start.
	void assertPlacedSavedAndReopened(string[] expected)
	{
		// In memory first. Then the back tap must leave the editor (level state, tool off, edit
		// button shown) and write the file. Only after that comes the fresh start.
		Assert.Equal(expected, placed());
		Example.tap("EditorBackButton");
		Assert.Equal(UI.State.level, UI.state);
		Assert.False(TouchManager.toolEnable);
		Assert.True(UI.instance.editButton.gameObject.activeSelf);
		Assert.Equal(expected, saved());
		reopen();
		Assert.Equal(expected, placed());
	}

	[Fact]
	public void aPieceIsPlacedByItsButtonAndACellOrDraggedOutOfItsButton()
	{
		openEditor();
		// Choosing Lane and then tapping an empty cell places it there.
		Example.tap("Lane");
		tapCell(0, 2);
		// The drag starts on the RampLeft button in the tray; a small upward move comes before the
		// move onto cell (3,2).
		down(new Vector2(1024, 100), "RampLeft");		// on the tray
		move(new Vector2(1024, 130));
		move(cell(3, 2));
		up();
		// Half a second of frames runs after the drop before the pieces are read.
		seconds(0.5f);
		string[] expected = { "KickerRight 2,1", "Lane 0,0", "Lane 0,2", "RampLeft 3,2", "RampRight 1,0" };
		assertPlacedSavedAndReopened(expected);
		noExceptions();
	}

	[Fact]
	public void aPieceHeldHalfASecondMovesWithTheFinger()
	{
		openEditor();
		// KickerRight sits in (2,1). Holding it 0.6 s (36 frames) picks it up, and it ends in
		// (4,3), the last cell under the finger.
		down(cell(2, 1));
		seconds(0.6f);
		move(cell(3, 2));
		move(cell(4, 3));
		up();
		string[] expected = { "KickerRight 4,3", "Lane 0,0", "RampRight 1,0" };
		assertPlacedSavedAndReopened(expected);
		noExceptions();
	}

	[Fact]
	public void aDoubleTapDeletesAPieceAndTheEraserErasesWhatItIsDraggedOver()
	{
		openEditor();
		// Two taps on the Lane in (0,0) remove it.
		tapCell(0, 0);
		tapCell(0, 0);
		Assert.Equal(new[] { "KickerRight 2,1", "RampRight 1,0" }, placed());
		Example.tap("EraserButton");
		// The eraser is pressed on RampRight in (1,0) and dragged to KickerRight in (2,1), so no
		// piece is left.
		down(cell(1, 0));
		seconds(0.3f);
		move(cell(2, 1));
		up();
		assertPlacedSavedAndReopened(new string[0]);
		noExceptions();
	}

	[Fact]
	public void aCarHeldOutOfTheCarOverviewIsPlacedAndTheEraserLeavesTheLastCar()
	{
		openEditor();
		Example.tap("CarOverviewButton");
		down(new Vector2(1024, 700), "Dragster");
		seconds(0.6f);
		move(cell(4, 2));
		up();
		// 27,15 is the middle of cell (4,2) when Main.gridWidth is 6: (4 + 0.5) * 6 and (2 + 0.5)
		// * 6. The casts set z to 0, and Assert.Equal compares the components exactly.
		Assert.Equal(new Vector3(27, 15, 0), (Vector3)(Vector2)car("Dragster").transform.position);
		Example.tap("EditorBackButton");
		Assert.Equal("27", savedCar("Dragster").Attribute("xPos").Value);

		reopen();
		Example.tap("EditModeButton");
		Assert.Equal(27, car("Dragster").transform.position.x);
		Assert.NotNull(car("Pickup"));
		Example.tap("EraserButton");
		// Both cars are erased one after the other. Afterwards only the Dragster is gone, in
		// memory and in the file.
		foreach (string name in new[] { "Dragster", "Pickup" }) {
			down(Camera.main.WorldToScreenPoint(car(name).transform.position));
			seconds(0.3f);
			up();
		}
		Assert.Null(car("Dragster"));
		Assert.NotNull(car("Pickup"));
		Example.tap("EditorBackButton");
		Assert.Null(savedCar("Dragster"));
		Assert.NotNull(savedCar("Pickup"));
		noExceptions();
	}

	[Fact]
	public void placedTunnelsArePairedByIdAndTheSixthDisablesTheTunnelButton()
	{
		openEditor();
		Example.tap("Tunnel");
		// The button shows colour theme 0 before any tunnel is placed and theme 2 after six.
		Assert.Equal((Color)TunnelSystem.getColorTheme(0), Example.tunnelButton.shape.color);
		for (int i = 0; i < 6; i++) {
			tapCell(i, 3);
			// Enabled after the first five tunnels (i from 0 to 4) and disabled once the sixth (i
			// = 5) is placed.
			Assert.Equal(i < 5, Example.tunnelButton.itemButtonBase.isEnable);
		}
		Assert.Equal((Color)TunnelSystem.getColorTheme(2), Example.tunnelButton.shape.color);
		// Tunnels sorted by column get ids in pairs: columns 0 and 1 share 0, columns 2 and 3
		// share 1, columns 4 and 5 share 2.
		int[] ids = { 0, 0, 1, 1, 2, 2 };
		Assert.Equal(ids, Main.grid.items.Where(i => i.tunnel).OrderBy(i => i.gridID.x).Select(i => i.tunnelID));
		Example.tap("EditorBackButton");
		Assert.Equal(ids, XDocument.Load(savePath("0000001.xml")).Root.Element("grid").Elements("item")
			.Where(e => e.Attribute("name").Value == "Tunnel").Select(e => int.Parse(e.Attribute("tunnelID").Value)));
		reopen();
		Assert.Equal(ids, Main.grid.items.Where(i => i.tunnel).OrderBy(i => i.gridID.x).Select(i => i.tunnel.tunnelID));
		noExceptions();
	}

	[Fact]
	public void theZoomButtonsZoomAndSaveTheEditorsViewAndTheDragToolPans()
	{
		openEditor();
		// One second of frames runs before the zoom buttons are pressed.
		seconds(1);
		down(new Vector2(100, 700), "ZoomInButton");
		seconds(0.1f);
		up();
		float fov = Camera.main.fieldOfView;
		Assert.InRange(fov, 40, 59);
		// The file is checked before any back tap, so the zoom is saved at once, as an
		// invariant-culture number in the root's editorFieldOfView attribute.
		Assert.Equal(fov.ToString(System.Globalization.CultureInfo.InvariantCulture), XDocument.Load(savePath("0000001.xml")).Root.Attribute("editorFieldOfView").Value);
		down(new Vector2(100, 700), "ZoomOutButton");
		seconds(0.1f);
		up();
		Assert.True(Camera.main.fieldOfView > fov);
		fov = Camera.main.fieldOfView;

		Example.tap("DragButton");
		float x = Camera.main.transform.position.x;
		// The finger moves 600 pixels to the left with the drag tool on.
		down(new Vector2(1200, 800));
		move(new Vector2(900, 800));
		move(new Vector2(600, 800));
		up();
		Assert.True(Camera.main.transform.position.x > x + 5);		// the view follows the finger leftwards

		Example.tap("EditorBackButton");
		reopen();
		Example.tap("EditModeButton");
		// An exact float comparison: the number saved as text must read back as the same value.
		Assert.Equal(fov, Camera.main.fieldOfView);
		noExceptions();
	}

	[Fact]
	public void aPieceAndACarChosenInTheOverviewsArePlaced()
	{
		openEditor();
		Example.tap("ItemOverviewButton");
		// Choosing a piece in the overview closes the overview and returns to the bottom tray.
		Assert.Equal(EditorPanelManager.State.itemOverview, EditorPanelManager.state);
		Example.tap("CurveLeft");
		Assert.Equal(EditorPanelManager.State.bottomTray, EditorPanelManager.state);
		tapCell(3, 0);

		Example.tap("CarOverviewButton");
		Example.tap("Dragster");
		Assert.Equal(EditorPanelManager.State.bottomTray, EditorPanelManager.state);
		Assert.Equal("Dragster", Main.touchManager.activeVehicle.vehicleName);
		Assert.Null(car("Pickup"));		// the chosen car takes the active car's place
		// The new car is dragged from cell (5,1) to (5,2). It ends at 33,15, the middle of (5,2)
		// with a grid width of 6. The == used here is the approximate one.
		down(cell(5, 1));
		move(cell(5, 2));
		up();
		Assert.True(new Vector2(33, 15) == (Vector2)car("Dragster").transform.position);

		Example.tap("EditorBackButton");
		Assert.Contains("CurveLeft 3,0", saved());
		Assert.Equal("33", savedCar("Dragster").Attribute("xPos").Value);
		reopen();
		Assert.Contains("CurveLeft 3,0", placed());
		Assert.Equal("Dragster", Main.touchManager.activeVehicle.vehicleName);
		noExceptions();
	}

	[Fact]
	public void theOverviewButtonShowsTheWholeSceneWhileHeld()
	{
		openEditor();
		// The overview camera and car pointer show only while the button is held, and the editor
		// is hidden for that time; releasing reverses all three.
		down(new Vector2(1900, 1400), "OverviewButton");
		Camera overview = UI.instance.overviewCamera;
		Assert.True(overview.enabled);
		Assert.True(UI.instance.carPointer.gameObject.activeSelf);
		Assert.False(UI.instance.editor.activeSelf);
		up();
		Assert.False(UI.instance.overviewCamera.enabled);
		Assert.False(UI.instance.carPointer.gameObject.activeSelf);
		Assert.True(UI.instance.editor.activeSelf);
		noExceptions();
	}

	[Fact]
	public void aPieceReleasedBelowTheBottomRowIsNotPlaced()
	{
		openEditor();
		Example.tap("Lane");
		down(cell(3, 0));
		// Row -1 lies below the grid, so releasing the Lane there leaves the pieces as they were.
		move(cell(3, -1));
		up();
		Assert.Equal(new[] { "KickerRight 2,1", "Lane 0,0", "RampRight 1,0" }, placed());
		noExceptions();
	}

	[Fact]
	public void anOverlayTappedOntoAPieceIsSavedInTheCellItIsShownIn()
	{
		openEditor();
		Example.tap("Dirt");
		down(cell(0, 0, 0.95f, 0.1f));		// on the Lane, near its right edge
		up();
		seconds(0.5f);
		ColliderItem dirt = Main.grid.items.Single(i => i.name == "Dirt");
		// The cell is read from the shown position: each coordinate is divided by the grid width
		// and the int cast cuts it toward zero. The file and the fresh start must both give that
		// same cell.
		Vector2 shown = new Vector2((int)(dirt.transform.localPosition.x / Main.gridWidth), (int)(dirt.transform.localPosition.y / Main.gridWidth));
		Example.tap("EditorBackButton");
		Assert.Contains("Dirt " + shown.x + "," + shown.y, saved());
		reopen();
		Assert.Contains("Dirt " + shown.x + "," + shown.y, placed());
		noExceptions();
	}

	[Fact]
	public void aToggleTheFingerSlidesOffBeforeItsReleaseGivesTheGridItsTouchesBack()
	{
		openEditor();
		Example.tap("Lane");
		// The press starts on EraserButton and slides 200 pixels off it before the release.
		down(new Vector2(100, 900), "EraserButton");
		move(new Vector2(300, 900));
		// The engine tells the button the finger has left it; the start's touches send no exit.
		GameObject.Find("EraserButton").GetComponent<EditorToggleButton>().OnPointerExit(new PointerEventData(EventSystem.current));
		up();
		// If the eraser had been switched on, this tap would not place the chosen Lane.
		tapCell(0, 2);
		Assert.Contains("Lane 0,2", placed());
		noExceptions();
	}

	[Fact]
	public void theItemOverviewDraggedPastItsTopComesBackToItsTop()
	{
		openEditor();
		Example.tap("ItemOverviewButton");
		RectTransform holder = Example.itemOverviewPanel.holder;
		float top = holder.anchoredPosition.y;
		// A drag 500 pixels upward pushes the holder past its top. Half a second later it must be
		// back at exactly the start value.
		down(new Vector2(1024, 600));
		move(new Vector2(1024, 1100));
		up();
		seconds(0.5f);
		Assert.Equal(top, holder.anchoredPosition.y);
		noExceptions();
	}

	// A piece whose collider holds the origin, tagged with its name.
	static ColliderItem pieceAtOrigin(string tag)
	{
		GameObject g = new GameObject(tag) { tag = tag };
		// The object is inactive while its components are added and both holders are set, so they
		// are assigned by the time the object is switched on. imageHolder and rayHolder share one
		// transform.
		g.SetActive(false);
		ColliderItem item = g.AddComponent<ColliderItem>();
		item.imageHolder = item.rayHolder = new GameObject("Holder").transform;
		g.AddComponent<BoxCollider2D>();
		g.SetActive(true);
		return item;
	}

	[Fact]
	public void aPlaceWithAProtectedPieceIsNotFreeWhateverElseLiesThere()
	{
		// Three pieces share the origin. The place counts as not free because 'Kept' is protected,
		// even though 'Other' also lies there. The list passed holds the target's own transform.
		ColliderItem target = pieceAtOrigin("Target"), kept = pieceAtOrigin("Kept");
		pieceAtOrigin("Other");
		target.protectedItems.Add(kept);
		Assert.False(ToolPanelUtils.checkPosition(target, new List<Transform> { target.transform }));
	}
}
