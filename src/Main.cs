/*
 * Sets up the scene and routes the game flow. Awake stores this instance and the shared components
 * in static fields so other classes can reach them through Main. It also loads saved data, works
 * out scale values from the screen size and turns touch input off. Start goes to the start page
 * either through the intro path or directly, then hides the scene. The other methods switch the UI
 * between start page, level overview, level and save. Saving runs through Progressbar callbacks,
 * and loading a level ends in activateScene, which turns input and camera back on and sets the
 * zoom.
 */
using UnityEngine;

public class Main : MonoBehaviour {




	public static float defaultGridWidth = 6f;
	public static float gridWidth = 6f;
	public static float UIHeight = 220f;
	public static float dragDelay = 0.25f;
	public static bool saveData = true;
	public static Camera currentCamera;
	public static TouchManager touchManager;
	public static MissionManager missionManager;
	public static CameraController cameraController;
	public static LevelManager levelManager;
	public static LevelPanel levelPanel;
	public static StartPage startPage;
	public static Grid grid;
	public static GridData gridData;
	public static Transform colliderHolder;
	public static GameObject scene;
	public Camera mainCamera;


	public static Vector3 screenSize;
	public static float scaleValue;
	public static float minScaleValue;
	public static float defaultFieldOfView;
	public static float currentFieldOfView;
	public static float sceneWidth;
	public static float sceneHeight;
	public ToolPanel toolPanel;


	public Transform colliderHolderTemp;
	public GameObject introCam;
	private bool hasIntro;

	/// <summary>
	/// Set in Awake; the static openStartPageFirstTime and fadeInStartPageFirstTime reach instance
	/// methods through it, so they need Awake to have run.
	/// </summary>
	private static Main instance;




	public static bool isMobil = false;

	//FakePruchase
	public static bool fakePruchase = false;
	public static bool openDemoMode = false;




	void Awake(){

		if (fakePruchase){
			print ("!!! DEACTIVATE FAKE PURCHSAE !!!");
		}

		instance = this;
		introCam = GameObject.Find("IntroCamera");

		// If an IntroCamera exists, its AudioListener is turned off and content data is not loaded
		// here. If it does not, the main camera is enabled and ContentData is loaded right away.
		if (introCam){
			introCam.GetComponent<AudioListener>().enabled = false;
		} else {
			this.mainCamera.enabled = true;

			ContentData.loadData();
		}



		ScoreData.loadData();
		GlobalSettings.loadData();

		if (Application.isMobilePlatform){
			isMobil = true;
		}
		Application.targetFrameRate = 60;


		// This is the top-right screen corner in world space, at a depth equal to the camera's
		// negated z.
		screenSize = Camera.main.ScreenToWorldPoint(new Vector3 (Screen.width, Screen.height, -Camera.main.transform.position.z));

		// Both values scale with screen height; for example, a 768-pixel-high screen gives
		// scaleValue 0.5 and minScaleValue 2.4.
		scaleValue = Screen.height / 1536.0f;
		minScaleValue= Screen.height / 320.0f;

		colliderHolder = colliderHolderTemp;
		defaultFieldOfView = mainCamera.fieldOfView;

		cameraController = mainCamera.transform.GetComponent<CameraController>();
		// These components must sit on this same GameObject. The three Find calls need active
		// objects named LevelPanel, StartPage and Scene.
		currentCamera = transform.GetComponent<Camera>();
		touchManager = transform.GetComponent<TouchManager>();
		missionManager = transform.GetComponent<MissionManager>();
		levelManager = transform.GetComponent<LevelManager>();
		grid = transform.GetComponent<Grid>();
		levelPanel = GameObject.Find("LevelPanel").GetComponent<LevelPanel>();
		startPage = GameObject.Find("StartPage").GetComponent<StartPage>();
		scene = GameObject.Find("Scene");

		levelManager.setLevelList();


		// Touch input stays off until activateScene turns it on for a level.
		touchManager.enabled = false;

		hasIntro = false;
		if (GameObject.Find("Intro")){
			hasIntro = true;
		}
	}

	void Start(){
		if (hasIntro){
			UI.initIAP();
			UI.setState(UI.State.startpage);
		}else{
			openStartPageLocal();
		}

		// The scene stays hidden until onClosePinhole shows it again.
		scene.SetActive(false);
	}



	public void openStartPageLocal(){

		// BundleSettings is created at runtime before setData is called on it.
		GameObject obj = new GameObject();
		obj.name = "BundleSettings";
		obj.AddComponent<BundleSettings>();
		BundleSettings.setData();

		UI.setState(UI.State.startpage);
		UI.initIAP();
		startPage.resetStartPage();

		// The start page fades in half a second after this call.
		InvokeRepeating("fadeInStartPage", 0.5f, 0);

	}

	public static void openStartPageFirstTime(){
		instance.toggleCameras();
	}

	//after intro
	public void toggleCameras(){
		mainCamera.enabled = true;
		Destroy(introCam);
	}

	public static void fadeInStartPageFirstTime(){
		instance.fadeInStartPage();
	}


	public void fadeInStartPage(){

		startPage.fadeInStartPage();
		UI.showMoreApps();


		if (!BundleSettings.unlocked){
			UI.showIPAButton();
		}
	}


	public void openStartPanel(){
		UI.setState(UI.State.startpage);
		UI.showMoreApps();

		startPage.resetStartPage();
		startPage.fadeInStartPage();
	}

	public void openLevelPanel(){
		UI.setState(UI.State.levelOverview);
	}

	/// <summary>
	/// From the level overview this goes back to the start page. From a level it turns off input
	/// and the camera and starts saving.
	/// </summary>
	public void setBackButtonEvent(){
		
		if (UI.state == UI.State.levelOverview){
			UI.setState(UI.State.startpage);
			openStartPanel();
			grid.setToOverviewMode();
		}else {
			grid.setToOverviewMode ();
			touchManager.enabled = false;
			cameraController.enabled = false;
			prepareSave();
			UI.setState(UI.State.saveLevel);
			SoundFX.stopSound("balloonFly");


		}
	}

	public void prepareSave(){
		touchManager.stopLevel();

		UI.setState (UI.State.saveLevel);

		// Progressbar gets three callbacks. startSaveData writes level and score data, onSaveData
		// returns the camera and panels to the overview, and resetLevelPanel switches to the level
		// overview and removes the progress item.
		Progressbar.add(new Progressbar.Callback(startSaveData),new Progressbar.Callback(onSaveData),new Progressbar.Callback(resetLevelPanel),false);
	}

	public void startSaveData(){
		levelManager.startSaveLevel();
		ScoreData.saveData();
	}

	public void onSaveData(){


		levelPanel.updateCurrentLevelButton();


		cameraController.stepToZoom (defaultFieldOfView);

		if (TouchManager.toolEnable){
			touchManager.setStartpageView();
		}

		levelPanel.setMoveEnable(true);
		levelPanel.resetLevelPanel();
		// The camera goes back to x and y zero with its depth kept, and the start page is then
		// placed on it.
		currentCamera.transform.position = new Vector3 (0,0,currentCamera.transform.position.z);
		startPage.transform.position = new Vector3(currentCamera.transform.position.x,currentCamera.transform.position.y,startPage.transform.position.z);

		scene.SetActive(false);
		startPage.showLevelPanel();

	}

	public void resetLevelPanel(){
		SoundFX.fadeOutLoop("ocean");
		UI.setState(UI.State.levelOverview);
	
		Progressbar.deleteItem();

	}



	public void startLoadLevel(bool newLevel){
		// Only a new level resets and rebuilds the grid.
		if (newLevel){
			grid.resetScene();
			grid.init();
		}
	}

	public void onSceneItemsComplete(){
		touchManager.prepareLevel(levelPanel.loadNewLevel);
		startPage.transform.position = new Vector3(Camera.main.transform.position.x,Camera.main.transform.position.y,startPage.transform.position.z);
		levelPanel.startZoomButton();
	}


	/// <summary>
	/// The zoom values come from levelManager.gridData. Scene02 also starts the ocean loop, which
	/// resetLevelPanel fades out again.
	/// </summary>
	public void activateScene(){
		touchManager.enabled = true;
		cameraController.enabled = true;
		cameraController.setDefaultZoomValues(levelManager.gridData);
		cameraController.moveToZoom(levelManager.gridData.fieldOfView);
		UI.setState(UI.State.level);

		if (levelManager.gridData.scene == "Scene02"){
			SoundFX.fadeInLoop("ocean");
		}

		// For an existing level loaded without loadNewLevel, the tool panel is reset and shown
		// only when tools are on. A level that does not exist yet always gets the tool panel.
		if (levelPanel.isExistingLevel){

			if (!levelPanel.loadNewLevel){

				if (TouchManager.toolEnable)
				{
					toolPanel.resetToolPanel();
					toolPanel.activateToolPanel();
				}


			}

		}else if (!levelPanel.isExistingLevel){
			toolPanel.activateToolPanel();
		}


	}

	//***************** STATIC *************

	public static void saveOnlyLevelData(){
		levelManager.saveOnlyLevelData();
		ScoreData.saveData();
	}

	public static void hideStartPage(){
		startPage.hide();
		scene.gameObject.SetActive(false);
	}

	/// <summary>
	/// Closes the pinhole, then shows the start page and scene, reopens the pinhole and, once it is
	/// open, shows more apps.
	/// </summary>
	public static void resetStartPage(){

		Pinhole.closePinhole(onClosePinhole);

	}

	public static void onClosePinhole(){
		startPage.show();
		scene.gameObject.SetActive(true);
		Pinhole.openPinhole(onOpenPinhole);
		resetIPAButton();
	}

	public static void onOpenPinhole(){
		UI.showMoreApps();
	}

	public static void resetIPAButton(){

		if (!BundleSettings.unlocked){
			UI.instance.openIPAButton.resetButton();
			UI.instance.openIPAButton.fadeIn();
		}
	}

	public static void unloadUnusedAssets(){
		// Unused resources are unloaded first, then garbage collection is forced.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	void Update(){
		// Escape, which the Android back button also sends, steps the UI back.
		if (Input.GetKeyDown(KeyCode.Escape)){
			UI.stepBack();
		}
	}

}
