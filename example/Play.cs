// The start, continued: what playing a level reads beyond the level scene (see ../shared/level-jobs.md,
// "Play"): the drive buttons TouchManager slides out, the brake dust, the drivers' sound sets and the
// character panel, the star counter, the animation button, MissionManager's objects, a mission base and
// its targets, and the mission cars.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public static partial class Example {

	// The missions the panels and buttons show a part for.
	static readonly string[] missions = { "firestation", "dustman", "builder", "gasstation" };
	public static MissionFinalPanel missionFinalPanel;
	public static MissionCounter missionCounter;
	public static MissionMarker missionMarker;

	static void buildPlay() {
		// TouchManager slides the level's drive buttons (their hints) out on the first press in play (see the README).
		touchManager.leftDriveButton = leftDriveButton;
		touchManager.rightDriveButton = rightDriveButton;

		// A garbage truck for the dustman's mission, beside the cars Level.cs makes.
		Host.setPrefab("Vehicles/Garbagetruck", car("Garbagetruck"));
		Host.setPrefab("VehicleSounds/soundEngine_Garbagetruck", soundEngine("Garbagetruck"));

		// The brake dust; a sound set for each driver, which the character button loads.
		GameObject dust = make("BrakeParticles", prefabs);
		add<ParticleSystem>(dust);
		add<DisposableParticle>(dust);
		instances.itemList = instances.itemList.Append(dust).ToArray();
		add<CharacterSoundEngine>(make("CharacterSoundEngine", root));
		foreach (string driver in driverNames) {
			GameObject sounds = make(driver, prefabs);
			add<CharacterSounds>(sounds).audioSource = add<AudioSource>(sounds);
			Host.setPrefab("CharacterSounds/" + driver, sounds);
		}

		// The character panel of the editor's car overview, a button for each driver.
		GameObject panelObject = make("CharacterPanel", ui.editor.transform);
		CharacterOverviewPanel characterPanel = add<CharacterOverviewPanel>(panelObject);
		characterPanel.rectTrans = rect(panelObject, 0, 0);
		characterPanel.top = rect(make("Top", panelObject.transform), 0, 200);
		foreach (string driver in driverNames) {
			CharacterButton b = add<CharacterButton>(make(driver, panelObject.transform));
			b.characterOverviewPanel = characterPanel;
			b.characterName = driver;
			b.inactiveImage = make("Inactive", b.transform);
			b.activeImage = make("Active", b.transform, false);
			characterPanel.buttons.Add(b);
		}
		ui.characterPanel = characterPanel;

		// The star counter in UI's counter, and the label that pops up for a star
		// with the stars that fly from it to the counter.
		GameObject starsObject = make("StarCounter", ui.counter.transform);
		rect(starsObject, 0, 100);
		StarCounter starCounter = add<StarCounter>(starsObject);
		starCounter.label = text("Label", starsObject.transform);
		starCounter.baseImage = add<Image>(make("Base", starsObject.transform));
		starCounter.baseImage.rectTransform.sizeDelta = new Vector2(300, 40);
		starCounter.previewSlider = add<Image>(make("PreviewSlider", starsObject.transform));
		starCounter.slider = add<Image>(make("Slider", starsObject.transform));
		starCounter.star = add<Image>(make("Star", starsObject.transform));
		starCounter.labelParent = starsObject.transform;
		GameObject starLabel = make("StarCountLabel", prefabs);
		rect(starLabel, 0, 0);
		CounterLabel counterLabel = add<CounterLabel>(starLabel);
		counterLabel.canvasGroup = add<CanvasGroup>(starLabel);
		counterLabel.plus01 = text("Plus01", starLabel.transform);
		counterLabel.plus02 = text("Plus02", starLabel.transform);
		counterLabel.label01 = text("Label01", starLabel.transform);
		counterLabel.label02 = text("Label02", starLabel.transform);
		counterLabel.starInstance = make("AnimatedStar", prefabs);
		rect(counterLabel.starInstance, 0, 0);
		add<Image>(counterLabel.starInstance);
		add<AnimatedStar>(counterLabel.starInstance).starCounter = starCounter;
		starCounter.starCountLabel = starLabel;
		starCounter.comboCountLabel = starLabel;

		// The button that turns the pieces' animations off and on.
		add<ToggleAnimationButton>(make("ToggleAnimationButton", levelUI)).grid = grid;

		buildMissions();
	}

	/// <summary>
	/// MissionManager's objects (start panel, final panel, event button, counter, marker), a mission
	/// base and its targets as pieces, and the mission scripts on the mission cars.
	/// </summary>
	static void buildMissions() {
		MissionManager manager = camera.GetComponent<MissionManager>();

		// The start panel: a circle that grows into its background, the headline, a part per mission.
		GameObject startObject = make("MissionStartPanel", root);
		MissionStartPanel missionStartPanel = add<MissionStartPanel>(startObject);
		missionStartPanel.circle = add<Image>(make("Circle", startObject.transform));
		missionStartPanel.bg = add<Image>(make("Bg", startObject.transform));
		missionStartPanel.headline = text("Headline", startObject.transform);
		missionStartPanel.contentHolder = missionParts("Content", startObject.transform, true);

		// The final panel, its replay and close buttons in the part that rises 1.5 s after it.
		GameObject finalObject = make("MissionFinalPanel", root);
		missionFinalPanel = add<MissionFinalPanel>(finalObject);
		missionFinalPanel.circle = add<SpriteRenderer>(make("Circle", finalObject.transform));
		missionFinalPanel.bg = add<SpriteRenderer>(make("Bg", finalObject.transform));
		missionFinalPanel.contentHolder = missionParts("Content", finalObject.transform, false);
		missionFinalPanel.ui = make("UI", finalObject.transform);
		foreach (bool replay in new[] { true, false }) {
			FinalMissionButton b = button<FinalMissionButton>(replay ? "ReplayMissionButton" : "EndMissionButton", missionFinalPanel.ui.transform);
			b.missionFinalPanel = missionFinalPanel;
			b.replay = replay;
			if (!replay) missionFinalPanel.buttonClose = b.gameObject;
		}

		// The counter, shown while a mission runs, with the event button and the close button on it.
		GameObject counterObject = make("MissionCounter", ui.transform);
		missionCounter = add<MissionCounter>(counterObject);
		missionCounter.missionManager = manager;
		missionCounter.label = text("Label", counterObject.transform);
		missionCounter.slider = add<Image>(make("Slider", counterObject.transform));
		missionCounter.slider.rectTransform.sizeDelta = new Vector2(300, 40);
		missionCounter.baseImage = add<Image>(make("Base", counterObject.transform));
		missionCounter.iconHolder = icons("Icons", counterObject.transform).transform;
		GameObject eventObject = make("MissionEventButton", counterObject.transform);
		MissionEventButton missionEventButton = add<MissionEventButton>(eventObject);
		missionEventButton.buttonBorder = add<Image>(make("Border", eventObject.transform));
		missionEventButton.buttonFace = add<Image>(make("Face", eventObject.transform));
		missionEventButton.iconHolder = icons("Icons", eventObject.transform).transform;
		button<CloseMissionButton>("CloseMissionButton", counterObject.transform).missionManager = manager;

		// The marker that follows the mission car and points at the nearest target.
		GameObject markerObject = make("MissionMarker", root);
		missionMarker = add<MissionMarker>(markerObject);
		missionMarker.image = make("Image", markerObject.transform);

		manager.missionStartPanel = missionStartPanel;
		manager.missionFinalPanel = missionFinalPanel;
		manager.missionEventButton = missionEventButton;
		manager.missionCounter = missionCounter;
		manager.missionMarker = missionMarker;

		// A mission base (the dustman's, for the garbage truck) and a garbage can, as pieces.
		GameObject basePiece = piece("MissionBase");
		GameObject baseObject = make("Base", basePiece.transform);
		MissionBase missionBase = add<MissionBase>(baseObject);
		BoxCollider2D area = add<BoxCollider2D>(baseObject);
		area.size = new Vector2(6, 6);
		missionBase.coll = area;
		// The start button above the base, shown while a car stands in it; a touch on it opens the mission.
		GameObject startButtonObject = make("MissionStartButton", baseObject.transform, false);
		startButtonObject.transform.localPosition = new Vector3(0, 8, 0);
		MissionStartButton startButton = add<MissionStartButton>(startButtonObject);
		startButton.missionName = "dustman";
		startButton.vehicleName = "Garbagetruck";
		startButton.anim = add<Animator>(startButtonObject);
		startButton.fixedSizeItem = add<FixedSizeItem>(startButtonObject);
		startButton.bg = add<SpriteRenderer>(make("Bg", startButtonObject.transform));
		startButton.face = add<SpriteRenderer>(make("Face", startButtonObject.transform));
		startButton.iconHolder = icons("Icons", startButtonObject.transform, true).transform;
		add<BoxCollider2D>(startButtonObject).size = new Vector2(3, 3);
		missionBase.startButton = startButton;
		GameObject garbagePiece = piece("Garbage");
		ColliderItem garbageItem = garbagePiece.GetComponent<ColliderItem>();
		garbageItem.missionItem = add<MissionItem>(garbagePiece);
		GameObject can = make("Can", garbagePiece.transform);
		Garbage garbage = add<Garbage>(can);
		garbage.coll = add<BoxCollider2D>(can);
		garbage.missionItem = garbageItem.missionItem;
		garbage.image = make("Image", can.transform);
		garbage.particle = add<ParticleSystem>(can);
		garbageItem.missionItem.garbage = garbage;
		instances.itemList = instances.itemList.Append(basePiece).Append(garbagePiece).ToArray();

		// The mission scripts on the fire truck, the builder's truck and the garbage truck.
		Transform fire = missionCar("Firetruck"), builder = missionCar("TruckBuilder"), dustman = missionCar("Garbagetruck");
		FireTruckAnimation hose = add<FireTruckAnimation>(make("Hose", fire));
		add<SkeletonAnimation>(hose.gameObject);
		hose.particle = add<ParticleSystem>(make("Water", hose.transform));
		add<Firetruck>(fire.gameObject).animation = hose;
		BuildertruckAnimation dumper = add<BuildertruckAnimation>(make("Dumper", builder));
		add<SkeletonAnimation>(dumper.gameObject);
		dumper.particle = add<ParticleSystem>(make("Sand", dumper.transform));
		add<Buildertruck>(builder.gameObject).animation = dumper;
		Garbagetruck truck = add<Garbagetruck>(dustman.gameObject);
		truck.skeletonAnimation = add<SkeletonAnimation>(make("Arm", dustman));
		truck.particle = add<ParticleSystem>(truck.skeletonAnimation.gameObject);
		truck.pickerCollider = add<BoxCollider2D>(make("PickerCollider", dustman));
	}

	// A car placeholder's body made a mission vehicle, with the point the marker follows.
	static Transform missionCar(string name) {
		Transform body = ((GameObject)Resources.Load("Vehicles/" + name)).transform.Find("body");
		body.GetComponent<WheelVehicle>().missionVehicle = true;
		make("MissionMarker", body);
		return body;
	}

	// A holder with a part per mission: its animation and icon (start panel) or its animation.
	static GameObject missionParts(string name, Transform parent, bool icon) {
		GameObject holder = make(name, parent);
		foreach (string mission in missions) {
			GameObject part = make(mission, holder.transform);
			add<SkeletonAnimation>(make("animation", part.transform));
			if (icon) add<Image>(make("icon", part.transform));
		}
		return holder;
	}

	// A holder with an icon per mission, images on the screen or sprites in the scene.
	static GameObject icons(string name, Transform parent, bool sprites = false) {
		GameObject holder = make(name, parent);
		foreach (string mission in missions)
			if (sprites) add<SpriteRenderer>(make(mission, holder.transform));
			else add<Image>(make(mission, holder.transform));
		return holder;
	}

	// ---------- what playing shows ----------

	/// <summary>
	/// In a level or a mission: the drive hints, the active car's driver, motor and ground, each car's
	/// screen point (aim a touch there), the tiles animated pieces show, a running mission's targets left.
	/// </summary>
	static void showPlay() {
		if (UI.state != UI.State.level && UI.state != UI.State.mission) return;
		WheelVehicle car = touchManager.activeVehicle;
		if (!car || !car.frontWheelJoint) return;
		Console.WriteLine((leftDriveButton.gameObject.activeSelf ? "drive hints shown, " : "") + $"driver {grid.gridData.driver}, motor "
			+ (car.frontWheelJoint.useMotor ? "on" : "off") + ", " + (car.wheels.Count > 0 ? "on the ground" : "in the air"));
		Console.WriteLine("cars at: " + string.Join(" ", grid.vehicles.Where(v => v).Select(v => {
			Vector3 p = camera.WorldToScreenPoint(v.transform.position);
			return $"{v.vehicleName}@{Mathf.Round(p.x)},{Mathf.Round(p.y)}";
		})));
		string tiles = string.Join(" ", grid.items.Where(i => i && i.tile).Select(i => i.name + ":" + string.Join("+", i.tile.tileList.Where(t => t.activeSelf).Select(t => t.name))));
		if (tiles != "") Console.WriteLine("tiles shown: " + tiles);
		MissionManager manager = global::Main.missionManager;
		if (!string.IsNullOrEmpty(manager.missionName))
			Console.WriteLine($"mission {manager.missionName}: {manager.currentSelection.Count} of {manager.missionLen} targets left");
	}
}
