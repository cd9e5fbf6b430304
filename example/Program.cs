// The start: the host's part. In Unity the engine loads the app's first scene, the intro, wakes its
// objects and runs the frames; the intro loads the game's scene. Here this program builds those scenes
// (the objects on the way to the start page and the level overview, without art), wires their inspector
// fields, activates them so that Awake and Start run as Unity runs them, then runs frames at a fixed
// step and reads commands between them:
//   tap NAME        press and release NAME as the event system delivers a touch, then a second
//                   (LEVEL/NAME: the object NAME on the tile of level LEVEL)
//   closepage       the web view's page taps its close link (uniwebview://close), then a second
//   back            the Escape key (Android's back button), then a second
//   down X Y [NAME] the first finger touches the screen at pixel X, Y (0, 0 is the bottom left);
//                   with NAME it lands on that button, which gets the press (and the release on up)
//   move X Y        the finger moves there
//   up              the finger lifts; each touch command then runs 0.05 s, so that wait between
//                   them makes taps, holds and drags
//   pause           the app sent to the background and back (a frame between), then a second
//   wait SECONDS    run the frames for that long
//   quit            end (so does the end of the input)
// After each command it prints the UI state, what the game logged, the level tiles and the overview's
// page, the active buttons, the web view when shown, in a level what the player sees there (Level.cs)
// and in the editor its panel, tool and cars (Editor.cs),
// in play the drive hints, driver, motor, ground, tiles and mission (Play.cs),
// and the save folder. The save folder is Application.persistentDataPath: the environment variable
// PERSISTENT_DATA_PATH.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Spine.Unity;

public static partial class Example {

	const float step = 1f / 60f;
	static GameObject game;		// holds the scene's objects, so that they wake together as a loaded scene's do
	static ParentalGate gate;
	static Text debugLabel;
	static Loop[] loops;
	static int logShown;
	static string debugShown = "";
	// The scene's main objects, for the parts of the scene built in the other files.
	static Transform root, prefabs;
	static Camera camera;
	static global::Main main;
	static LevelManager levelManager;
	static TouchManager touchManager;
	static Grid grid;
	static UI ui;
	static LevelPanel levelPanel;

	static void Main() {
		Host.step = step;
		Screen.width = 2048;
		Screen.height = 1536;
		buildIntro();
		// The intro plays, loads the game scene behind the progress bar and hands over to the start page.
		while (GameObject.Find("IntroCamera") && Time.time < 30) Host.frame();
		Console.WriteLine("intro " + (GameObject.Find("Intro") ? "still running" : "over") + " after " + Time.time.ToString("0.0", CultureInfo.InvariantCulture) + " s");
		run(1f);
		show();
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			Console.WriteLine("> " + string.Join(" ", words));
			string arg = words.Length > 1 ? words[1] : "";
			if (words[0] == "quit") break;
			if (words[0] == "tap") tap(arg);
			else if (words[0] == "back") back();
			else if (words[0] == "closepage") closePage();
			else if ((words[0] == "down" || words[0] == "move") && words.Length >= 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
				&& float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float y)) touch(words[0], x, y, words.Length > 3 ? words[3] : null);
			else if (words[0] == "up") touch("up");
			else if (words[0] == "pause") pause();
			else if (words[0] == "wait" && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) run(seconds);
			else {
				Console.WriteLine("commands: tap NAME | tap LEVEL/NAME | closepage | back | down X Y [NAME] | move X Y | up | pause | wait SECONDS | quit");
				continue;
			}
			show();
			if (Application.quitRequested) {
				Console.WriteLine("the game quit");
				break;
			}
		}
	}

	// ---------- frames and the player's acts ----------

	static void run(float seconds) {
		for (int i = 0; i < Mathf.Round(seconds / step); i++) Host.frame();
	}

	/// <summary>
	/// Pointer down on the handler of the named object or, as the event system looks, its nearest
	/// parent with one; a frame; pointer up; then a second for the release and what it starts. Where
	/// none has a pointer handler, the scene's event trigger calls a script's public onDown and onUp.
	/// </summary>
	public static void tap(string name) {
		GameObject target = find(name);
		if (!target) {
			Console.WriteLine("nothing shown is named " + name);
			return;
		}
		PointerEventData data = new PointerEventData(EventSystem.current) { position = Input.mousePosition };	// where the pointer is
		IPointerDownHandler down = handler<IPointerDownHandler>(target);
		IPointerUpHandler up = handler<IPointerUpHandler>(target);
		Action onDown = down == null ? null : () => down.OnPointerDown(data);
		Action onUp = up == null ? null : () => up.OnPointerUp(data);
		if (down == null && up == null) {
			MonoBehaviour wired = handler<MonoBehaviour>(target, b => trigger(b, "onDown") != null || trigger(b, "onUp") != null);
			onDown = trigger(wired, "onDown");
			onUp = trigger(wired, "onUp");
		}
		if (onDown == null && onUp == null) {
			Console.WriteLine(name + " takes no touch");
			return;
		}
		deliver(() => onDown?.Invoke());
		Host.frame();
		deliver(() => onUp?.Invoke());
		run(1f);
	}

	// The script's public onDown or onUp (the method named, taking nothing), as an event trigger calls it;
	// null if it has none.
	static Action trigger(MonoBehaviour b, string method) {
		MethodInfo m = b?.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, Type.EmptyTypes);
		return m == null ? null : m.CreateDelegate<Action>(b);
	}

	/// <summary>
	/// The web view's page taps its close link, then a second.
	/// </summary>
	public static void closePage() {
		UniWebView view = webView();
		if (!view) {
			Console.WriteLine("no web view is open");
			return;
		}
		view.receiveMessage("uniwebview://close");
		run(1f);
	}

	static UniWebView webView() {
		GameObject g = GameObject.Find("WebView");
		return g ? g.GetComponent<UniWebView>() : null;
	}

	// A handler's exception is logged and the touch goes on, as Unity's event system does.
	static void deliver(Action call) {
		try {
			call();
		} catch (Exception e) {
			Debug.LogError(e.GetType().Name + ": " + e.Message + " (in a pointer handler)");
			Console.Error.WriteLine(e);
		}
	}

	public static void back() {
		Input.pressKey(KeyCode.Escape);
		run(1f);
	}

	/// <summary>
	/// The first finger (fingerId 0) as the touch screen delivers it, mirrored into the mouse as a
	/// device does: "down" at X, Y begins it (on the named button: the event system delivers its
	/// press first, and its release with "up"), "move" to X, Y moves it, "up" lifts it. The new phase
	/// holds for a frame, then the finger rests (Stationary) or is gone; then 0.05 s more.
	/// </summary>
	public static void touch(string act, float x = 0, float y = 0, string name = null) {
		Touch finger = Input.touchCount > 0 ? Input.GetTouch(0) : new Touch();
		if (act != "down" && Input.touchCount == 0) {
			Console.WriteLine("no finger is down");
			return;
		}
		if (act == "down") pressed = null;
		if (act == "down" && name != null) {
			GameObject target = find(name);
			pressed = target ? handler<IPointerUpHandler>(target) : null;
			IPointerDownHandler press = target ? handler<IPointerDownHandler>(target) : null;
			if (press == null && pressed == null) {
				Console.WriteLine(target ? name + " takes no touch" : "nothing shown is named " + name);
				return;
			}
			deliver(() => press?.OnPointerDown(new PointerEventData(EventSystem.current) { position = new Vector2(x, y) }));
		}
		Vector2 at = act == "up" ? finger.position : new Vector2(x, y);
		if (act == "up" && pressed != null) deliver(() => pressed.OnPointerUp(new PointerEventData(EventSystem.current) { position = at }));
		finger.phase = act == "down" ? TouchPhase.Began : act == "move" ? TouchPhase.Moved : TouchPhase.Ended;
		finger.deltaPosition = act == "move" ? at - finger.position : Vector2.zero;
		finger.position = at;
		Input.touches = new[] { finger };
		Input.mousePosition = at;
		Input.setMouseButton(0, act != "up");
		Host.frame();
		finger.phase = TouchPhase.Stationary;
		finger.deltaPosition = Vector2.zero;
		Input.touches = act == "up" ? null : new[] { finger };
		run(0.05f - step);
	}

	static IPointerUpHandler pressed;	// the button the finger went down on

	static T handler<T>(GameObject target, Func<T, bool> fits = null) where T : class {
		for (Transform t = target.transform; t; t = t.parent) {
			foreach (MonoBehaviour b in t.GetComponents<MonoBehaviour>())
				if (b is T found && b.enabled && (fits == null || fits(found))) return found;
		}
		return null;
	}

	/// <summary>
	/// A shown object by name: a level tile by its level's name, "LEVEL/NAME" an object on that tile,
	/// else the first in the scene.
	/// </summary>
	static GameObject find(string name) {
		string[] parts = name.Split('/', 2);
		LevelButton tile = tiles().FirstOrDefault(b => b.levelName == parts[0]);
		if (parts.Length == 2) return tile ? shown(tile.transform).FirstOrDefault(g => g.name == parts[1]) : null;
		if (tile) return tile.gameObject;
		// A button before a piece or car of the same name.
		List<GameObject> named = shown(game.transform).Where(g => g.name == name && !onTile(g.transform)).ToList();
		return named.FirstOrDefault(g => handler<IPointerDownHandler>(g) != null || handler<IPointerUpHandler>(g) != null) ?? named.FirstOrDefault();
	}

	/// <summary>
	/// The active objects under the parent, depth first.
	/// </summary>
	static IEnumerable<GameObject> shown(Transform parent) {
		foreach (Transform child in parent) {
			if (!child.gameObject.activeSelf) continue;
			yield return child.gameObject;
			foreach (GameObject g in shown(child)) yield return g;
		}
	}

	static IEnumerable<LevelButton> tiles() {
		LevelPanel panel = global::Main.levelPanel;
		if (!panel || !panel.gameObject.activeInHierarchy) return new LevelButton[0];
		// In the order the player reads them: page by page, row by row.
		float width = Utils.getScreenSize().x;
		return shown(panel.contentPanel).Select(g => g.GetComponent<LevelButton>()).Where(b => b)
			.OrderBy(b => Mathf.Floor(b.transform.localPosition.x / width + 0.5f)).ThenBy(b => -Mathf.Round(b.transform.localPosition.y)).ThenBy(b => b.transform.localPosition.x);
	}

	static bool onTile(Transform t) {
		for (; t; t = t.parent)
			if (t.GetComponent<LevelButton>()) return true;
		return false;
	}

	/// <summary>
	/// The UI state, what the game logged since the last command, and what the player sees.
	/// </summary>
	static void show() {
		string playing = string.Join(" ", loops.Where(l => l.audioSource.isPlaying).Select(l => l.name));
		Console.WriteLine("state: " + UI.state + ", full version " + (BundleSettings.unlocked ? "unlocked" : "locked")
			+ ", music loops " + (GlobalSettings.data.musicLoops ? "on" : "off") + ", playing: " + playing);
		for (; logShown < Host.log.Count; logShown++) Console.WriteLine("log: " + Host.log[logShown]);
		if (debugLabel.text != debugShown) {
			Console.WriteLine("debug label: " + (debugLabel.text.StartsWith(debugShown) ? debugLabel.text.Substring(debugShown.Length) : debugLabel.text).Trim());
			debugShown = debugLabel.text;
		}
		List<string> levels = tiles().Select(b => b.levelName + string.Concat(shown(b.transform)
			.Where(g => g.GetComponent<ButtonBase>()).Select(g => "[" + g.name + "]"))).ToList();
		if (levels.Count > 0) Console.WriteLine("tiles: " + string.Join(" ", levels));
		NaviDots dots = levelPanel.naviDots;
		if (levels.Count > 0 && dots.dots.Count > 1) Console.WriteLine("overview page " + (dots.currentDotID + 1) + " of " + dots.dots.Count);
		Console.WriteLine("active buttons: " + string.Join(" ", shown(game.transform)
			.Where(g => (g.GetComponent<ButtonBase>() || g.GetComponent<StartButton>() || g.GetComponent<LevelPanelArrow>()) && !onTile(g.transform)).Select(g => g.name)));
		if (webView() && webView().shown) Console.WriteLine("web view shown: " + webView().url);
		if (gate.gameObject.activeInHierarchy) Console.WriteLine("parental gate: " + gate.taskLabel.text + " " + gate.resultLabel.text);
		if (BundleSettings.loadingIndicator) Console.WriteLine("loading indicator shown");
		showLevel();
		showEditor();
		showPlay();
		Console.WriteLine("save folder: " + string.Join(" ", new DirectoryInfo(Application.persistentDataPath).GetFiles()
			.OrderBy(f => f.Name).Select(f => f.Name + " (" + f.Length + ")")));
	}

	// ---------- the scene ----------

	/// <summary>
	/// An object under the parent; it wakes when the scene is activated, unless made inactive.
	/// </summary>
	static GameObject make(string name, Transform parent, bool active = true) {
		GameObject g = new GameObject(name);
		g.SetActive(false);
		g.transform.SetParent(parent);
		g.SetActive(active);
		return g;
	}

	static T add<T>(GameObject g) where T : Component {
		return g.AddComponent<T>();
	}

	static Text text(string name, Transform parent) {
		return add<Text>(make(name, parent));
	}

	static RectTransform rect(GameObject g, float x, float y) {
		RectTransform r = add<RectTransform>(g);
		r.anchoredPosition = new Vector2(x, y);
		return r;
	}

	/// <summary>
	/// A ButtonBase with the face that grows on a press and the icon that shrinks.
	/// </summary>
	static T button<T>(string name, Transform parent, bool active = true) where T : ButtonBase {
		GameObject g = make(name, parent, active);
		T b = add<T>(g);
		b.face = make("Face", g.transform);
		b.icon = make("Icon", g.transform);
		add<Image>(b.icon);
		return b;
	}

	static Loop loop(string name, Transform parent) {
		GameObject g = make(name, parent);
		Loop l = add<Loop>(g);
		l.audioSource = add<AudioSource>(g);
		l.softVolume = 0.3f;
		return l;
	}

	public static void build() {
		game = new GameObject("Game");
		game.SetActive(false);
		root = game.transform;
		// Prefabs held by inspector fields: out of the scene, so only their copies wake.
		prefabs = new GameObject("Prefabs").transform;
		prefabs.gameObject.SetActive(false);

		// The main camera, with LevelManager before Main so that LevelManager.Awake runs first.
		GameObject cameraObject = make("MainCamera", root);
		cameraObject.tag = "MainCamera";
		cameraObject.transform.position = new Vector3(0, 0, -20);
		camera = add<Camera>(cameraObject);
		// Off as the scene ships: Main.Awake turns it on, or Main.toggleCameras after the intro.
		camera.enabled = false;
		levelManager = add<LevelManager>(cameraObject);
		main = add<global::Main>(cameraObject);
		touchManager = add<TouchManager>(cameraObject);
		add<MissionManager>(cameraObject);
		grid = add<Grid>(cameraObject);
		// Every button press turns camera dragging off through CameraDrag.instance.
		add<CameraDrag>(cameraObject).targetCamera = camera;
		levelManager.main = main;
		main.mainCamera = camera;
		touchManager.grid = grid;
		grid.main = main;

		GameObject scene = make("Scene", root);
		make("SFX", root);
		// BundleSettings reports the store's answers here.
		debugLabel = text("DebugLabel", root);
		Transform music = make("Music", root).transform;
		loops = new[] { loop("gameLoop", music), loop("buildLoop", music), loop("atmo", music) };

		// The full-version holder: the purchase screen, its buttons and the parental gate.
		GameObject iapHolder = make("IAPHolder", root);
		GameObject panelObject = make("BundlePreviewPanel", iapHolder.transform);
		BundlePreviewPanel panel = add<BundlePreviewPanel>(panelObject);
		panel.purchaseButton = button<PurchaseButton>("PurchaseButton", panelObject.transform);
		panel.purchaseButton.bundlePreviewPanel = panel;
		panel.purchaseButton.label = text("Label", panel.purchaseButton.transform);
		panel.restorePurchaseButton = button<RestorePurchaseButton>("RestoreButton", panelObject.transform);
		panel.restorePurchaseButton.bundlePreviewPanel = panel;
		panel.restorePurchaseButton.label = text("Label", panel.restorePurchaseButton.transform);
		button<CloseBundlePreviewButton>("CloseButton", panelObject.transform).bundlePreviewPanel = panel;
		GameObject gateObject = make("ParentalGate", panelObject.transform, false);
		gate = add<ParentalGate>(gateObject);
		gate.bundlePreviewPanel = panel;
		gate.taskHolder = make("TaskHolder", gateObject.transform);
		gate.taskLabel = text("TaskLabel", gate.taskHolder.transform);
		gate.resultLabel = text("ResultLabel", gate.taskHolder.transform);
		panel.parentalGate = gate;
		for (int i = 0; i <= 9; i++) {
			NumPadButton num = button<NumPadButton>("Num" + i, gateObject.transform);
			num.parentalGate = gate;
			num.number = i;
			num.numLabel = text("Label", num.transform);
		}

		// The open-IAP button, the IAP teaser, and the more-apps button in its holder.
		OpenIPAButton openIPAButton = button<OpenIPAButton>("OpenIAPButton", root);
		openIPAButton.previewPanel = panel;
		openIPAButton.rectTrans = rect(openIPAButton.gameObject, 0, 60);
		openIPAButton.label = text("Label", openIPAButton.transform);
		openIPAButton.titleLabel = text("TitleLabel", openIPAButton.transform);
		openIPAButton.priceLabel = text("PriceLabel", openIPAButton.transform);
		openIPAButton.anim = make("Anim", openIPAButton.transform);
		GameObject teaserObject = make("IAPTeaser", root, false);
		IAPTeaser teaser = add<IAPTeaser>(teaserObject);
		teaser.headline = text("Headline", teaserObject.transform);
		teaser.subline = text("Subline", teaserObject.transform);
		teaser.priceLabel = text("PriceLabel", teaserObject.transform);
		GameObject moreApps = make("MoreApps", root);
		MoreAppsButton moreAppsButton = button<MoreAppsButton>("MoreAppsButton", moreApps.transform);
		moreAppsButton.rectTrans = rect(moreAppsButton.gameObject, 30, 0);
		moreAppsButton.label = text("Label", moreAppsButton.transform);
		moreAppsButton.teaserImage = add<Image>(make("TeaserImage", moreAppsButton.transform));

		// The level overview: its content panel, navigation dots, arrows and the level tile template.
		GameObject levelPanelObject = make("LevelPanel", root);
		levelPanel = add<LevelPanel>(levelPanelObject);
		levelPanel.main = main;
		levelPanel.grid = grid;
		levelPanel.levelManager = levelManager;
		levelPanel.contentPanel = make("Content", levelPanelObject.transform).transform;
		levelPanel.naviDots = add<NaviDots>(make("NaviDots", levelPanelObject.transform));
		GameObject dot = make("NaviDot", prefabs);
		add<NaviDot>(dot);
		make("active", dot.transform);
		levelPanel.naviDots.dotPrefab = dot;
		levelPanel.arrowLeft = arrow("ArrowLeft", levelPanel, false);
		levelPanel.arrowRight = arrow("ArrowRight", levelPanel, true);
		levelPanel.levelButtonInstance = tile(prefabs);

		// The start page, its start button, title and the pieces it moves, and the overview character.
		GameObject startPageObject = make("StartPage", root);
		Transform page = startPageObject.transform;
		StartPage startPage = add<StartPage>(startPageObject);
		startPage.main = main;
		startPage.levelPanel = levelPanel;
		startPage.sky = make("Sky", page);
		startPage.bottomCloud = make("BottomCloud", page);
		startPage.topCloud = make("TopCloud", page);
		startPage.car = make("Car", page);
		startPage.carSizer = add<SpriteRenderer>(startPage.car);
		startPage.titleHolder = make("TitleHolder", page);
		GameObject title = make("Title", startPage.titleHolder.transform);
		startPage.title = add<StartPageTitle>(title);
		startPage.title.skeletonAnimation = add<SkeletonAnimation>(title);
		startPage.startButton = make("StartButton", page);
		StartButton startButton = add<StartButton>(startPage.startButton);
		startButton.startPage = startPage;
		startButton.titleHolder = startPage.titleHolder;
		GameObject character = make("CyraliaOverview", page);
		CyraliaOverview cyraliaOverview = add<CyraliaOverview>(character);
		cyraliaOverview.skeletonAnimation = add<SkeletonAnimation>(character);
		startPage.cyraliaOverview = cyraliaOverview;
		levelPanel.startPage = startPage;
		levelPanel.cyraliaOverview = cyraliaOverview;

		// UI and the objects its states switch.
		GameObject uiObject = make("UI", root);
		ui = add<UI>(uiObject);
		ui.main = main;
		ui.touchManager = touchManager;
		ui.grid = grid;
		ui.levelPanel = levelPanel;
		ui.scene = scene;
		ui.levelOverview = make("LevelOverview", uiObject.transform);
		ui.level = make("Level", uiObject.transform);
		ui.editor = make("Editor", uiObject.transform);
		ui.counter = make("Counter", uiObject.transform);
		ui.buttons = make("Buttons", uiObject.transform);
		HomeButton homeButton = button<HomeButton>("HomeButton", uiObject.transform);
		homeButton.main = main;
		ui.homeButton = homeButton.gameObject;
		TrashButton trashButton = button<TrashButton>("TrashButton", ui.levelOverview.transform);
		trashButton.trashIcon = make("TrashIcon", trashButton.transform);
		trashButton.closeIcon = make("CloseIcon", trashButton.transform);
		ui.trashButton = trashButton;
		levelPanel.trashButton = trashButton;
		LoopButton loopButton = button<LoopButton>("LoopButton", ui.levelOverview.transform);
		loopButton.active = make("Active", loopButton.transform);
		loopButton.inactive = make("Inactive", loopButton.transform);
		ui.loopSoundButton = loopButton.gameObject;
		EditorBackButton editorBackButton = button<EditorBackButton>("EditorBackButton", uiObject.transform);
		editorBackButton.rectTransform = rect(editorBackButton.gameObject, 0, 80);
		ui.editorBackButton = editorBackButton;
		GameObject counterObject = make("AirtimeCounter", uiObject.transform);
		rect(counterObject, 0, 0);
		AirtimeCounter airtimeCounter = add<AirtimeCounter>(counterObject);
		airtimeCounter.canvasGroup = add<CanvasGroup>(counterObject);
		airtimeCounter.plus01 = text("Plus01", counterObject.transform);
		airtimeCounter.plus02 = text("Plus02", counterObject.transform);
		airtimeCounter.label01 = text("Label01", counterObject.transform);
		airtimeCounter.label02 = text("Label02", counterObject.transform);
		airtimeCounter.panel = rect(make("Panel", counterObject.transform), 0, 0);
		ui.airtimeCounter = airtimeCounter;
		ui.gameLoop = loops[0];
		ui.buildLoop = loops[1];
		ui.atmo = loops[2];
		ui.moreApps = moreApps;
		ui.moreAppsButton = moreAppsButton;
		ui.iapHolder = iapHolder;
		ui.bundlePreviewPanel = panel;
		ui.iapTeaser = teaser;
		ui.openIPAButton = openIPAButton;

		// A prefab that a job instantiates through Resources.Load: a blank placeholder.
		Host.setPrefab("GUI/LoadingIndicator", new GameObject("LoadingIndicator"));
		buildLevel();
		buildEditor();
		buildPlay();

		// One pass wakes them all, as loading the scene does: Main.Awake finds StartPage and
		// LevelPanel active, and StartPage.Awake finds Camera.main.
		game.SetActive(true);
	}

	static LevelPanelArrow arrow(string name, LevelPanel levelPanel, bool right) {
		GameObject g = make(name, levelPanel.transform);
		LevelPanelArrow a = add<LevelPanelArrow>(g);
		a.levelPanel = levelPanel;
		a.moveRight = right;
		a.image = add<Image>(g);
		return a;
	}

	/// <summary>
	/// The level tile the panel copies for each level and for the new-level tile, with the delete and
	/// reset buttons that delete mode shows.
	/// </summary>
	static GameObject tile(Transform prefabs) {
		GameObject g = make("LevelButton", prefabs);
		Transform t = g.transform;
		LevelButton b = add<LevelButton>(g);
		b.newIcon = make("NewIcon", t);
		b.Progressbar = make("Progressbar", t, false);
		b.loaderCircle = add<Image>(make("LoaderCircle", b.Progressbar.transform));
		b.image = add<Image>(make("Image", t));
		b.image01 = add<Image>(make("Image01", t, false));
		b.image02 = add<Image>(make("Image02", t, false));
		b.image03 = add<Image>(make("Image03", t, false));
		// Blank placeholders for the tile art: the new-level tile copies the scene's template image.
		foreach (Image image in new[] { b.image, b.image01, b.image02, b.image03 })
			image.sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0, 0), 100);
		b.mask = make("Mask", t);
		b.border = make("Border", t);
		b.predefinedLayer = make("PredefinedLayer", t);
		b.number = text("Number", b.predefinedLayer.transform);
		b.levelDeleteButton = button<LevelDeleteButton>("DeleteButton", t, false);
		b.levelDeleteButton.levelButton = b;
		b.resetLevelButton = button<ResetLevelButton>("ResetButton", t, false);
		b.resetLevelButton.levelButton = b;
		return g;
	}
}
