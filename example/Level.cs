// The start, continued: the level scene: what opening, playing and saving a level reads (see
// ../shared/level-jobs.md): the camera's controller and pinhole, the grid's holders and scenes, the
// tool panel, UI's level fields, the prefab list of track pieces and the placeholders the jobs load.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Spine.Unity;

public static partial class Example {

	// Track pieces and cars as GiftList names them (a piece is in the Instances list, a car is not).
	public static readonly string[] pieceNames = { "RampRight", "RampLeft", "Lane", "KickerLeft", "KickerRight", "Farty",
		"ConveyorRight", "ConveyorLeft", "Conveyor", "Bridge", "CurveLeft", "CurveRight", "Ming", "Bricks", "Lift",
		"CrossroadRight", "CrossroadLeft", "Box", "Barrier", "WaterBlock", "DamagedLane", "Balloons", "Dirt", "Grabber", "Tunnel" };
	public static readonly string[] carNames = { "Pickup", "Dragster", "Jeep", "Horse", "Sportscar", "Tractor", "Ambulance",
		"Cadillac", "Bike", "AmericanTruck", "Egg", "Buggy", "Post", "Excavator", "Hotrod", "Digger", "Police", "Oldtimer",
		"Citroen", "Monstertruck", "Batmobil", "Camper", "Elephant", "Firetruck", "Forklift", "Hovercraft", "Lorry",
		"Musclecar", "OldtimerBig", "Racecar", "Rocket", "Schoolbus", "Snowcrawler", "Taxi", "Train", "Tram",
		"TruckBuilder", "TukTuk", "Ufo", "Unimog" };
	// The drivers a car's Driver holds (the first is the fallback): the CharacterSoundEngine's sound sets.
	public static readonly string[] driverNames = { "Cyralia", "Hinnerk", "Hansen", "Emma", "Hein", "Oma" };

	// The level scene's objects that the editor and play parts extend.
	public static ToolPanel toolPanel;
	public static Pen pen;
	public static Eraser eraser;
	public static Instances instances;		// its itemList: every track piece (piece(name) makes one)
	public static CameraController cameraController;
	public static Transform levelUI;		// UI.level: the level's buttons
	public static EditorToolButtonPanel leftButtonPanel, rightButtonPanel;
	public static DriveButton leftDriveButton, rightDriveButton;
	public static BottomTray bottomTray;
	public static EditModeButton editButton;
	public static GameObject leftPreventTouchButton;
	static Loop ocean;

	static void buildLevel() {
		// The main camera's controller and the pinhole transition (it closes as the game scene wakes
		// behind the intro).
		cameraController = add<CameraController>(camera.gameObject);
		cameraController.camera = camera;
		cameraController.touchManager = touchManager;
		Pinhole pinhole = add<Pinhole>(camera.gameObject);
		pinhole.autoClose = intro;
		pinhole.shader = new Shader();

		// The grid's holders and scenes, Main's holder of the placed pieces.
		Transform scene = ui.scene.transform;
		grid.bgHolder = make("BgHolder", scene).transform;
		grid.starHolder = make("StarHolder", scene).transform;
		grid.vehicleHolder = make("VehicleHolder", scene).transform;
		main.colliderHolderTemp = make("ColliderHolder", scene).transform;
		Transform previewHolder = make("PreviewHolder", scene).transform;
		grid.scenes = new List<GameObject> { scenePrefab("Scene01"), scenePrefab("Scene02"), scenePrefab("Scene03") };

		// Sound objects the vehicles look up by name, and the camera the thumbnail is taken with.
		foreach (string name in new[] { "VehicleSound", "carJumpUp", "carJumpDown" })
			add<AudioSource>(make(name, root));
		add<Camera>(make("ScreenCamera", root)).enabled = false;
		// Scene02's ocean loop, found by name in a group under SFX.
		ocean = loop("ocean", make("Loops", root.Find("SFX")).transform);
		add<EventSystem>(make("EventSystem", root));
		// Vehicle states are written to the debug label through its component.
		add<DebugLabel>(debugLabel.gameObject).label = debugLabel;

		// The tool panel with its pen (and hammer) and eraser.
		GameObject panelObject = make("ToolPanel", root);
		toolPanel = add<ToolPanel>(panelObject);
		toolPanel.grid = grid;
		toolPanel.touchManager = touchManager;
		pen = add<Pen>(make("Pen", panelObject.transform));
		pen.toolPanel = toolPanel;
		pen.itemHolder = main.colliderHolderTemp;
		pen.previewHolder = previewHolder;
		pen.hammer = make("Hammer", pen.transform);
		pen.anim = add<Animator>(pen.hammer);
		pen.drawTrigger = make("DrawTrigger", pen.transform);
		eraser = add<Eraser>(make("Eraser", panelObject.transform));
		eraser.toolPanel = toolPanel;
		eraser.icons = make("Icons", eraser.transform);
		eraser.preview = make("Preview", eraser.transform);
		eraser.eraser = make("EraserImage", eraser.transform);
		eraser.drag = make("Drag", eraser.transform);
		toolPanel.pen = pen;
		toolPanel.eraser = eraser;
		main.toolPanel = toolPanel;
		touchManager.toolPanel = toolPanel;

		// UI's level fields: the panels and buttons that slide in and out, in their resting places.
		levelUI = ui.level.transform;
		leftButtonPanel = slider<EditorToolButtonPanel>("LeftButtonPanel", ui.editor.transform, 80, 0, (p, r) => p.rectTransform = r);
		rightButtonPanel = slider<EditorToolButtonPanel>("RightButtonPanel", ui.editor.transform, -80, 0, (p, r) => p.rectTransform = r);
		leftDriveButton = slider<DriveButton>("LeftDriveButton", levelUI, 120, 0, (b, r) => b.rectTransform = r);
		rightDriveButton = slider<DriveButton>("RightDriveButton", levelUI, -120, 0, (b, r) => b.rectTransform = r);
		bottomTray = slider<BottomTray>("BottomTray", ui.editor.transform, 0, 108, (t, r) => t.rectTrans = r);
		editButton = button<EditModeButton>("EditModeButton", levelUI);
		editButton.rectTransform = rect(editButton.gameObject, 0, 80);
		editButton.toolPanel = toolPanel;
		editButton.openEdit = make("OpenEdit", editButton.transform);
		leftPreventTouchButton = make("LeftPreventTouchButton", levelUI);
		add<PreventTouchButton>(leftPreventTouchButton);
		ui.leftButtonPanel = leftButtonPanel;
		ui.rightButtonPanel = rightButtonPanel;
		ui.leftDriveButton = leftDriveButton;
		ui.rightDriveButton = rightDriveButton;
		ui.bottomTray = bottomTray;
		ui.editButton = editButton;
		ui.leftPreventTouchButton = leftPreventTouchButton;

		// The prefab list: a placeholder for every track piece.
		GameObject instancesObject = make("Instances", root, false);
		instances = add<Instances>(instancesObject);
		instances.itemList = pieceNames.Select(piece).ToArray();
		instancesObject.SetActive(true);

		// The prefabs the level jobs load through Resources.
		foreach (string name in carNames) {
			Host.setPrefab("Vehicles/" + name, car(name));
			Host.setPrefab("VehicleSounds/soundEngine_" + name, soundEngine(name));
		}
		Host.setPrefab("Stars/Star1", star());
		guiPrefabs();
		foreach (string name in pieceNames)
			Host.setPrefab("ColliderItemPreviews/" + name, make(name, prefabs));
		Host.setPrefab("ItemButtonAssets/LockIcon", make("LockIcon", prefabs));
	}

	/// <summary>
	/// A RectTransform-driven panel or button at its resting place (x, y), wired by set.
	/// </summary>
	static T slider<T>(string name, Transform parent, float x, float y, Action<T, RectTransform> set) where T : Component {
		GameObject g = make(name, parent);
		T c = add<T>(g);
		set(c, rect(g, x, y));
		return c;
	}

	/// <summary>
	/// A scene prefab: its borders around the grid, the holder of its planes and its bottom collider.
	/// </summary>
	static GameObject scenePrefab(string name) {
		GameObject g = make(name, prefabs);
		Scene s = add<Scene>(g);
		s.leftBorder = make("LeftBorder", g.transform).transform;
		s.leftBorder.position = new Vector3(-60, 0, 0);
		s.rightBorder = make("RightBorder", g.transform).transform;
		s.rightBorder.position = new Vector3(300, 0, 0);
		s.topBorder = make("TopBorder", g.transform).transform;
		s.topBorder.position = new Vector3(0, 200, 0);
		s.bottomBorder = make("BottomBorder", g.transform).transform;
		s.bottomBorder.position = new Vector3(0, -10, 0);
		s.airVehicleHolder = make("AirVehicleHolder", g.transform);
		GameObject bottom = make("BottomCollider", g.transform);
		bottom.transform.position = new Vector3(120, -3, 0);
		BoxCollider2D collider = add<BoxCollider2D>(bottom);
		collider.size = new Vector2(360, 6);
		s.bottomCollider = collider;
		s.animatedItems = new GameObject[0];
		return g;
	}

	/// <summary>
	/// A track piece: a ColliderItem with its image, ray and drag-collider parts, one cell wide, and
	/// its path. Its blank art fills its cell (the snap to a cell reads the art's size); it lies on a
	/// layer: track on the collider layer, dirt on the deco layer (what overlays and overwrites compare).
	/// </summary>
	static GameObject piece(string name) {
		GameObject g = make(name, prefabs);
		ColliderItem item = add<ColliderItem>(g);
		item.previewName = name;
		item.renderer = add<SpriteRenderer>(g);
		int w = (int)global::Main.gridWidth;
		item.renderer.sprite = Sprite.Create(new Texture2D(w, w), new Rect(0, 0, w, w), new Vector2(0.5f, 0.5f), 1);
		item.DECO = name == "Dirt";
		item.COLLIDER = !item.DECO;
		item.imageHolder = make("ImageHolder", g.transform).transform;
		item.rayHolder = make("RayHolder", g.transform).transform;
		foreach (Vector3 ray in new[] { new Vector3(-2, 0, 0), new Vector3(2, 0, 0) })
			make("Ray", item.rayHolder).transform.localPosition = ray;
		item.preview = make("Preview", g.transform);
		BoxCollider2D drag = add<BoxCollider2D>(g);		// on the piece itself: a pick reads the ColliderItem beside the collider it hits
		drag.size = new Vector2(global::Main.gridWidth * item.itemGridWidth, global::Main.gridWidth * item.itemGridHeight);
		item.dragCollider = drag;
		// The path, the ground the wheels' rays look for, on in play: a strip across the bottom of the
		// cell (the piece sits in the cell's middle), on which a car placed one up stands.
		GameObject path = make("Path", g.transform);
		path.tag = "vehiclePath";
		path.transform.localPosition = new Vector3(0, 0.5f - global::Main.gridWidth / 2, 0);
		BoxCollider2D pathCollider = add<BoxCollider2D>(path);
		pathCollider.size = new Vector2(global::Main.gridWidth, 1);
		item.gameColliderList.Add(pathCollider);
		// A lane's two tiles, the second animated.
		if (name == "Lane")
			add<Tile>(g).tileList.AddRange(new[] { make("Tile0", g.transform), make("Tile1", g.transform, false) });
		if (name == "Tunnel") {
			Tunnel tunnel = add<Tunnel>(g);
			tunnel.colorShape = add<SpriteRenderer>(make("ColorShape", g.transform));
			tunnel.particleIn = add<ParticleSystem>(make("ParticleIn", g.transform));
			tunnel.carPosition = make("CarPosition", g.transform).transform;
			item.tunnel = tunnel;
		}
		return g;
	}

	/// <summary>
	/// A car: its root named after it, the child "body" with the WheelVehicle and the parts it reads.
	/// </summary>
	static GameObject car(string name) {
		GameObject g = make(name, prefabs);
		GameObject bodyObject = make("body", g.transform);
		Transform b = bodyObject.transform;
		WheelVehicle v = add<WheelVehicle>(bodyObject);
		v.body = add<Rigidbody2D>(bodyObject);
		v.bodyCollider = add<BoxCollider2D>(bodyObject);
		add<SpriteRenderer>(make("image", b));
		foreach (string part in new[] { "Eye", "Bottom", "Back", "vehicleHolder" })
			make(part, b);
		v.frontWheelPosition = make("frontWheelPosition", b).transform;
		v.frontWheelPosition.localPosition = new Vector3(1, -0.5f, 0);
		v.rearWheelPosition = make("rearWheelPosition", b).transform;
		v.rearWheelPosition.localPosition = new Vector3(-1, -0.5f, 0);
		v.frontWheel = wheel("frontWheel", g.transform, v);
		v.rearWheel = wheel("rearWheel", g.transform, v);
		v.frontWheelSprite = wheelSprite("frontWheelSprite", b, v.frontWheel);
		v.rearWheelSprite = wheelSprite("rearWheelSprite", b, v.rearWheel);
		v.flyingTrail = add<TrailRenderer>(make("flyingTrail", b));
		// The dust of a start on the ground.
		v.accelerateParticle = add<ParticleSystem>(make("accelerateParticle", b));
		// The trigger (a trigger collider, left on in the editor) names its car: what a pick and the
		// eraser read.
		v.vehicleTrigger = make("vehicleTrigger", b).transform;
		BoxCollider2D trigger = add<BoxCollider2D>(v.vehicleTrigger.gameObject);
		trigger.size = new Vector2(4, 2);
		trigger.isTrigger = true;
		add<VehicleTrigger>(v.vehicleTrigger.gameObject).wheelVehicle = v;
		// The driver: one Spine character per driver name under its holder.
		GameObject driverObject = make("Driver", b);
		v.driver = add<Driver>(driverObject);
		v.driver.wheelVehicle = v;
		v.driver.holder = make("holder", driverObject.transform).transform;
		foreach (string driver in driverNames)
			add<SkeletonAnimation>(make(driver, v.driver.holder));
		return g;
	}

	// A wheel: its body, collider and the joint on the car's body that holds it.
	static Transform wheel(string name, Transform car, WheelVehicle v) {
		GameObject g = make(name, car);
		Rigidbody2D body = add<Rigidbody2D>(g);
		add<CircleCollider2D>(g);
		add<WheelJoint2D>(v.gameObject).connectedBody = body;
		return g.transform;
	}

	// The drawn wheel that follows a wheel, with its "wheel" child and where its brake dust starts when
	// the car turns round.
	static VehicleWheel wheelSprite(string name, Transform body, Transform wheel) {
		GameObject g = make(name, body);
		VehicleWheel w = add<VehicleWheel>(g);
		make("wheel", g.transform);
		make("particle", g.transform);
		w.body = wheel.GetComponent<Rigidbody2D>();
		w.wheelCollider = wheel.GetComponent<CircleCollider2D>();
		w.rayGround = make("rayGround", g.transform).transform;
		w.rayForward = make("rayForward", g.transform).transform;
		return w;
	}

	// A car's engine sounds.
	static GameObject soundEngine(string name) {
		GameObject g = make("soundEngine_" + name, prefabs);
		VehicleSoundEngine e = add<VehicleSoundEngine>(g);
		e.start = add<AudioSource>(make("start", g.transform));
		e.idle = add<AudioSource>(make("idle", g.transform));
		e.accelerate = add<AudioSource>(make("accelerate", g.transform));
		e.drive = add<AudioSource>(make("drive", g.transform));
		return g;
	}

	static GameObject star() {
		GameObject g = make("Star1", prefabs);
		Star s = add<Star>(g);
		s.image = make("image", g.transform);
		add<SpriteRenderer>(s.image);
		s.coll = add<CircleCollider2D>(g);
		s.value = 1;		// a star is worth one
		s.explosionParticle = add<ParticleSystem>(make("Explosion", g.transform));
		s.reanimationParticle = add<ParticleSystem>(make("Reanimation", g.transform));
		s.reanimSound = add<AudioSource>(g);
		return g;
	}

	// The progress bar and the camera it is seen with (the intro's load uses them too).
	static void guiPrefabs() {
		Host.setPrefab("GUI/Progressbar", progressbar());
		GameObject uiCamera = make("UICamera", prefabs);
		add<Camera>(uiCamera);
		Host.setPrefab("GUI/UICamera", uiCamera);
	}

	// The loading bar shown while a level is saved: its images, and the holder with the bar.
	static GameObject progressbar() {
		GameObject g = make("Progressbar", prefabs);
		Progressbar p = add<Progressbar>(g);
		p.imageHolder = make("ImageHolder", g.transform);
		p.images = new List<GameObject> { make("LoaderImage", prefabs) };
		GameObject holder = make("holder", g.transform);
		add<Image>(make("progressBase", holder.transform));
		add<Image>(make("progressbar", holder.transform));
		add<Image>(make("face", holder.transform));
		return g;
	}

	/// <summary>
	/// The app sent to the background and back, a frame between, then a second.
	/// </summary>
	public static void pause() {
		Host.pause(true);
		Host.frame();
		Host.pause(false);
		run(1f);
	}

	// ---------- what a level shows ----------

	/// <summary>
	/// The progress bar while it is shown (it stays, hidden, once it has run). In a level: the scene, each piece with its cell and that cell's screen point, each vehicle,
	/// the stars and the total score.
	/// </summary>
	static void showLevel() {
		Progressbar bar = Progressbar.progressbarInstance;
		if (bar && bar.transform.Find("holder").gameObject.activeSelf)
			Console.WriteLine("progress bar: " + Mathf.Round(bar.transform.Find("holder/progressbar").GetComponent<Image>().fillAmount * 100) + "%");
		if (UI.state != UI.State.level && UI.state != UI.State.editor) return;
		if (grid.gridData == null || grid.items == null) return;
		Console.WriteLine("level " + levelManager.currentLevelName + " in " + grid.gridData.scene + (ocean.audioSource.isPlaying ? ", ocean loop playing" : ""));
		Console.WriteLine("pieces: " + string.Join(" ", grid.items.Where(i => i).Select(i => {
			Vector3 p = camera.WorldToScreenPoint(i.transform.position);
			return $"{i.name}({i.gridID.x},{i.gridID.y})@{Mathf.Round(p.x)},{Mathf.Round(p.y)}";
		})));
		foreach (WheelVehicle v in grid.vehicles.Where(v => v))
			Console.WriteLine($"vehicle {v.vehicleName}{(v.active ? " (active)" : "")}: {v.state}, {v.direction}, motor {(v.frontWheelJoint ? v.frontWheelJoint.motor.motorSpeed : 0)}");
		Console.WriteLine($"stars: {grid.stars.Count(s => s)}, total score {ScoreData.data.score.totalScore}");
	}
}
