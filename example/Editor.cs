// The start, continued: the editor's scene objects (see ../shared/level-jobs.md, "Edit the track"):
// the editor panel manager with its toggle buttons, the tray's item panel and the item and car
// overviews with a button for each piece and car, the tunnel button, zoom, camera drag, the scene
// overview and what the editor shows.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Example {

	public static EditorPanelManager editorPanelManager;
	public static ItemPanel itemPanel;
	public static ItemOverviewPanel itemOverviewPanel, carOverviewPanel;
	public static TunnelItemButton tunnelButton;

	static void buildEditor() {
		Transform editor = ui.editor.transform;
		ui.editorBackButton.toolPanel = toolPanel;

		// A locked item's button shows the lock icon, a UI object.
		rect((GameObject)Resources.Load("ItemButtonAssets/LockIcon"), 0, 0);

		// The toggle buttons: the tools on the left, the overviews on the right; the zoom buttons.
		EditorToggleButton eraserButton = toggle("EraserButton", leftButtonPanel.transform, EditorToggleButton.State.erase);
		EditorToggleButton dragButton = toggle("DragButton", leftButtonPanel.transform, EditorToggleButton.State.drag);
		EditorToggleButton itemOverviewButton = toggle("ItemOverviewButton", rightButtonPanel.transform, EditorToggleButton.State.itemOverview);
		EditorToggleButton carOverviewButton = toggle("CarOverviewButton", rightButtonPanel.transform, EditorToggleButton.State.carOverview);
		toolPanel.toolButtons = new System.Collections.Generic.List<EditorToggleButton> { eraserButton, dragButton };
		zoom("ZoomInButton", leftButtonPanel.transform, false);
		zoom("ZoomOutButton", leftButtonPanel.transform, true);

		// The tray's item panel: a group of piece buttons (shown) and a group of car buttons.
		itemPanel = add<ItemPanel>(make("ItemPanel", bottomTray.transform));
		itemPanel.toolPanel = toolPanel;
		itemPanel.sizer = rect(make("Sizer", itemPanel.transform), 0, 0);
		itemPanel.currentContent = group("Pieces", ItemCollection.ItemType.collider, pieceNames, ItemButtonBase.ItemType.collider);
		group("Cars", ItemCollection.ItemType.cars, carNames, ItemButtonBase.ItemType.car);
		toolPanel.itemPanel = itemPanel;
		// The tunnel button shows the colour of the next tunnel.
		GameObject tunnelObject = itemPanel.currentContent.transform.Find("Tunnel").gameObject;
		tunnelButton = add<TunnelItemButton>(tunnelObject);
		tunnelButton.shape = add<Image>(make("Shape", tunnelObject.transform));
		tunnelButton.itemButtonBase = tunnelObject.GetComponent<ItemButton>();
		tunnelButton.spiral1 = make("Spiral1", tunnelObject.transform);
		tunnelButton.spiral2 = make("Spiral2", tunnelObject.transform);

		// The overviews, each a scrolled list of buttons that slides in over the tray.
		itemOverviewPanel = overview("ItemOverviewPanel", editor, ItemOverviewPanel.ItemType.collider, pieceNames, ItemButtonBase.ItemType.collider);
		carOverviewPanel = overview("CarOverviewPanel", editor, ItemOverviewPanel.ItemType.cars, carNames, ItemButtonBase.ItemType.car);

		GameObject managerObject = make("EditorPanelManager", editor);
		editorPanelManager = add<EditorPanelManager>(managerObject);
		editorPanelManager.itemOverviewPanel = itemOverviewPanel;
		editorPanelManager.carOverviewPanel = carOverviewPanel;
		editorPanelManager.itemPanel = itemPanel;
		editorPanelManager.bottomTray = bottomTray;
		editorPanelManager.itemOverviewButton = itemOverviewButton;
		editorPanelManager.carOverviewButton = carOverviewButton;
		editorPanelManager.eraserButton = eraserButton;
		editorPanelManager.dragButton = dragButton;

		ui.itemPanel = itemPanel;
		ui.itemOverviewPanel = itemOverviewPanel;
		ui.carOverviewPanel = carOverviewPanel;

		// Camera drag pans with the drag tool and lights the drag button.
		CameraDrag cameraDrag = camera.GetComponent<CameraDrag>();
		cameraDrag.toolPanel = toolPanel;
		cameraDrag.cameraController = cameraController;
		cameraDrag.dragButton = dragButton;

		// The scene overview: a camera that sees the whole scene, off until the overview button is
		// held, and the pointer it shows above the active car. The button is shown in play and editor.
		GameObject overviewCameraObject = make("OverviewCamera", root);
		overviewCameraObject.transform.position = new Vector3(120, 95, -240);
		Camera overviewCamera = add<Camera>(overviewCameraObject);
		overviewCamera.enabled = false;
		CarPointer carPointer = add<CarPointer>(make("CarPointer", ui.transform));
		carPointer.overviewCamera = overviewCamera;
		OverviewButton overviewButton = add<OverviewButton>(make("OverviewButton", ui.buttons.transform));
		overviewButton.overviewCamera = overviewCamera;
		overviewButton.carPointer = carPointer;
		overviewButton.grid = grid;
		overviewButton.outline = make("Outline", overviewButton.transform);
		overviewButton.face = make("Face", overviewButton.transform);
		overviewButton.icon = make("Icon", overviewButton.transform);
		ui.overviewCamera = overviewCamera;
		ui.carPointer = carPointer;
	}

	static EditorToggleButton toggle(string name, Transform parent, EditorToggleButton.State state) {
		GameObject g = make(name, parent);
		EditorToggleButton b = add<EditorToggleButton>(g);
		b.state = state;
		b.toolpanel = toolPanel;
		b.highlight = add<Image>(make("Highlight", g.transform));
		b.icon = make("Icon", g.transform);
		b.open = make("Open", g.transform);
		b.close = make("Close", g.transform, false);
		return b;
	}

	static void zoom(string name, Transform parent, bool zoomOut) {
		GameObject g = make(name, parent);
		ZoomButton b = add<ZoomButton>(g);
		b.toolPanel = toolPanel;
		b.zoomOut = zoomOut;
		b.outline = make("Outline", g.transform);
		b.face = make("Face", g.transform);
		b.icon = make("Icon", g.transform);
	}

	/// <summary>
	/// A group of the item panel with a button for each item, named after it.
	/// </summary>
	static ItemCollection group(string name, ItemCollection.ItemType type, string[] items, ItemButtonBase.ItemType itemType) {
		ItemCollection c = add<ItemCollection>(make(name, itemPanel.transform));
		c.itemType = type;
		c.itemPanel = itemPanel;
		foreach (string item in items)
			itemButton<ItemButton>(item, c.transform, itemType).itemCollection = c;
		return c;
	}

	/// <summary>
	/// An overview panel: its top and sizer give the slide, its holder the buttons, its background
	/// follows the holder.
	/// </summary>
	static ItemOverviewPanel overview(string name, Transform parent, ItemOverviewPanel.ItemType type, string[] items, ItemButtonBase.ItemType itemType) {
		GameObject g = make(name, parent);
		ItemOverviewPanel p = add<ItemOverviewPanel>(g);
		p.itemType = type;
		p.bottomTray = bottomTray;
		p.rowHeight = 200;
		p.top = rect(make("Top", g.transform), 0, 800);
		p.sizer = rect(make("Sizer", g.transform), 0, 0);
		p.sizer.sizeDelta = new Vector2(1800, 600);
		p.holder = rect(make("Holder", g.transform), 0, 0);
		p.bg = rect(make("Bg", g.transform), 0, 0);
		p.bgFace = rect(make("BgFace", p.bg), 0, 0);
		p.bgFace.sizeDelta = new Vector2(1800, 800);
		foreach (string item in items)
			itemButton<ItemOverviewButton>(item, p.holder, itemType);
		return p;
	}

	static T itemButton<T>(string item, Transform parent, ItemButtonBase.ItemType itemType) where T : ItemButtonBase {
		GameObject g = make(item, parent);
		rect(g, 0, 0);
		T b = add<T>(g);
		b.toolPanel = toolPanel;
		b.itemName = item;
		b.itemType = itemType;
		b.image = add<Image>(make("Image", g.transform));
		b.bg = make("Bg", g.transform);
		b.shadow = make("Shadow", g.transform);
		b.canvasGroup = add<CanvasGroup>(g);
		return b;
	}

	// ---------- what the editor shows ----------

	/// <summary>
	/// In the editor: the open panel, the tool and the chosen item, the field of view; the scene
	/// overview while it is held.
	/// </summary>
	static void showEditor() {
		if (ui.overviewCamera.enabled) Console.WriteLine("scene overview shown, car pointer at " + Mathf.Round(ui.carPointer.transform.position.x) + "," + Mathf.Round(ui.carPointer.transform.position.y));
		if (UI.state != UI.State.editor) return;
		string panel = EditorPanelManager.state == EditorPanelManager.State.bottomTray ? "tray" : EditorPanelManager.state.ToString();
		Console.WriteLine("editor: " + panel + ", tool " + toolPanel.toolState + ", item " + toolPanel.currentItemName
			+ ", field of view " + camera.fieldOfView + (tunnelButton.itemButtonBase.isEnable ? "" : ", tunnel button disabled"));
		Console.WriteLine("cars: " + string.Join(" ", Vehicles.vehicles.Where(v => v).Select(v => {
			Vector3 p = camera.WorldToScreenPoint(v.transform.position);
			return v.vehicleName + "@" + Mathf.Round(p.x) + "," + Mathf.Round(p.y);
		})));
	}
}
