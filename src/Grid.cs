using UnityEngine;
using System.Collections.Generic;

using System.Xml.Serialization; 


/// <summary>
/// this class initiates the creation of the level
/// </summary>
public class Grid : MonoBehaviour {



	public Main main;

	public Transform starHolder;
	public Transform bgHolder;

	// all possible scenes
	public List<GameObject> scenes;

	// all items in the current grid
	public List<ColliderItem> items;

	// all vehicles in the current grid
	public List<WheelVehicle> vehicles;

	// all stars in the current grid
	public List<Star> stars;

	// all air vehicles in the current grid
	public List<AirVehicle> airVehicles;

	// all animated items in the current grid
	public GameObject[] animatedItems;

	// all animated stars in the current grid
	public Star[] animatedStars;

	// all hidden items in the current grid
	public GameObject[] hiddenItems;
	public List<GameObject> hiddenItemsList;


	// holds all air vehicles, is needed for performance reasons
	public GameObject airVehicleHolder;

	// camera borders
	public Transform leftBorder;
	public Transform rightBorder;
	public Transform topBorder;
	public Transform bottomBorder;


	public Transform vehicleHolder;

	private int totalStars = 10;
	public int enableRows = 1;
	public bool starsEnabled = true;

	// the current loaded grid data
	public GridData gridData;

	private Scene currentScene;

	private int itemCount;
	private int vehicleCount;
	private int totalItems;
	private bool getActiveVehicle;
	private Vector3 screenSize;

	private int starCounter;
	public Bounds starBounds;

	/// <summary>
	/// Runs the whole level build: scene first, then items, then vehicles, then stars. Each step is
	/// started by the one before it.
	/// </summary>
	public void init() {

		Vehicles.reset();
		items = new List<ColliderItem>();
		vehicles = new List<WheelVehicle>();

		// set the current level data
		gridData = Main.levelManager.gridData;

		TunnelSystem.resetTunnelSystem ();


		screenSize = Utils.getScreenSize();


		// Must run before starBounds is computed below, because it replaces leftBorder and
		// rightBorder with the new scene's borders.
		this.addScene();

		hiddenItemsList = new List<GameObject>();

		//
		// count total grid-items to display the loading-progress above the loading cars
		totalItems = gridData.items.Count + gridData.cars.Count;
		itemCount = 0;
		vehicleCount = 0;
		getActiveVehicle = false;
		enableRows = 1;
		starBounds = new Bounds();
		// Both operands are cast to int, so the division truncates toward zero. Example: left
		// border x -100 with gridWidth 8 gives -12 + 5 = -7.
		int minX = (int)leftBorder.position.x / (int)Main.gridWidth + 5;
		int maxX = (int)rightBorder.position.x / (int)Main.gridWidth - 5;
		int minY = 1;
		starBounds.min = new Vector3(minX, minY, 0);
		// The upper y of the star area grows with enableRows, which increases once per collected
		// round.
		starBounds.max = new Vector3(maxX, enableRows, 0);

		// starCounter first counts created stars. After creation it is reset and reused to count
		// collected stars.
		starCounter = 0;
		stars = new List<Star>();

		//
		// when level has no active vehicle, active the first one
		getActiveVehicle = false;
		foreach(CarData carData in gridData.cars) {
			if(carData.active) {
				getActiveVehicle = true;
			}
		}
		
		// Only the first car is forced active. Cars are not deduplicated, so several can stay
		// active if the data marks several.
		if(!getActiveVehicle) {
			CarData carData = gridData.cars[0];
			carData.active = true;
		}


		// start init chain
		this.initColliderItems();
	}


	/// <summary>
	/// Instantiates the scene prefab named in gridData. It then passes that scene's borders to the
	/// camera and its bottom collider to the touch manager.
	/// </summary>
	private void addScene () {

		// load prefab
		GameObject scene = this.getScene(gridData.scene);

		// instantiate new scene
		GameObject currentGameObject = Instantiate(scene);
		currentGameObject.name = gridData.scene;

		// set reference
		currentScene = currentGameObject.GetComponent<Scene>();
		currentGameObject.transform.SetParent(bgHolder);
		

		// get components
		airVehicles = currentScene.airVehicles;
		animatedItems = currentScene.animatedItems;
		leftBorder = currentScene.leftBorder;
		rightBorder = currentScene.rightBorder;
		topBorder = currentScene.topBorder;
		bottomBorder = currentScene.bottomBorder;
		airVehicleHolder = currentScene.airVehicleHolder;
		
		// set camera data
		Main.cameraController.leftBorder = leftBorder;
		Main.cameraController.rightBorder = rightBorder;
		Main.cameraController.topBorder = topBorder;
		Main.cameraController.bottomBorder = bottomBorder;

		// set touch manager data
		Main.touchManager.bottomCollider = currentScene.bottomCollider;
	}

	/// <summary>
	/// Returns the first prefab whose name matches exactly, or null when none does.
	/// </summary>
	private GameObject getScene (string sceneName) {
		GameObject currentScene = null;
		foreach(GameObject scene in scenes) {
			if(scene.name == sceneName) {
				currentScene = scene;
				return currentScene;
			}
		}
		return currentScene;
	}


	/// <summary>
	/// Builds one item per call. The next call is scheduled with Invoke, so later frames can redraw
	/// the loading bar between items.
	/// </summary>
	private void initColliderItems () {

		//
		// iterate with recursion for each loaded grid item
		if(itemCount < gridData.items.Count) {
			GridItemData itemData = gridData.items[itemCount];
			itemCount ++;

			//
			// check if ItemPrefabs instance has item
			{
				GameObject itemObject = Instances.getItem(itemData.name);

				// Names unknown to Instances give null. They are skipped but still count toward
				// progress.
				if(itemObject) {
					itemObject.name = itemData.name;
					ColliderItem colliderItem = itemObject.GetComponent<ColliderItem>();
					colliderItem.insertToGrid(itemData);
					this.addItem(colliderItem);


					// set loader progess

					float progress = Utils.getPercent(totalItems, itemCount);
					Main.levelPanel.setPercent(progress);
				}
			}
			
			// The next item is built on a later frame, not within this call.
			this.Invoke("initColliderItems", 0.00001F);
		}
		else {
			this.initVehicle();
		}
	}


	/// <summary>
	/// Builds one vehicle per call, also spread over frames.
	/// </summary>
	private void initVehicle() {
		// iterate with recursion for each loaded grid item
		if(vehicleCount < gridData.cars.Count) {
			CarData carData = gridData.cars[vehicleCount];

			vehicleCount ++;
			// itemCount stays at or above items.Count here. That keeps the initColliderItems call
			// below on its else branch, so it lands back in this method.
			itemCount ++;

			//
			// load and insert to grid
			{
				GameObject vehicle = (GameObject)Instantiate(Resources.Load("Vehicles/" + carData.name));
				vehicle.name = carData.name;
				vehicle.transform.SetParent(vehicleHolder);
				WheelVehicle wheelVehicle = vehicle.transform.Find("body").GetComponent<WheelVehicle>();
				wheelVehicle.vehicleName = carData.name;
				wheelVehicle.active = carData.active;
				// vehicleCount is already incremented, so start props are 1-based: the first car
				// gets 1.
				wheelVehicle.setStartProps(vehicleCount);
				wheelVehicle.setStartPosition(carData.xPos, carData.yPos, carData.direction, carData.rotation);
				// register into vehicle
				Vehicles.register(wheelVehicle);


				// set touch manager data as active vehicle
				if(carData.active) {
					Main.touchManager.activeVehicle = wheelVehicle;
				}
				else {
					wheelVehicle.setInactive();
				}


				// add into game grid
				this.vehicles.Add(wheelVehicle);


				// set loader progess
				float progress = Utils.getPercent(totalItems, itemCount);
				Main.levelPanel.setPercent(progress);

			}

			// Routed through initColliderItems, which forwards to initVehicle as explained above.
			this.Invoke("initColliderItems", 0.00001F);
		}
		else {
			// Runs once, after the last vehicle. Blocks, covers and stars need all items in place.
			Main.scene.SetActive(true);
			this.initBlocks();
			this.initBlockCover();
			this.addStar();
		}
	}


	/// <summary>
	/// The array copy is rebuilt on every change, because the per-frame visibility pass reads the
	/// array and not the list.
	/// </summary>
	public void addHiddenItem(GameObject item) {
		if(!hiddenItemsList.Contains(item)) {
			hiddenItemsList.Add(item);
			hiddenItems = hiddenItemsList.ToArray();
		}


	}

	public void removeHiddenItem(GameObject item) {
		if(hiddenItemsList.Contains(item)) {
			hiddenItemsList.Remove(item);
			hiddenItems = hiddenItemsList.ToArray();
		}
	}

	/// <summary>
	/// adds a star
	/// </summary>
	public void addStar() {
		GameObject star = (GameObject)Instantiate(Resources.Load("Stars/Star1"));
		star.transform.SetParent(starHolder);
		Star starObject = star.GetComponent<Star>();
		stars.Add(starObject);
		starObject.init(this, starCounter);
		starCounter ++;

		// update animated stars-array
		animatedStars = stars.ToArray();
		
		//
		// call itselft until max stars are reached
		if(starCounter < totalStars) {
			this.addStar();
		}
		else {
			starCounter = 0;
			this.activateScene();
		}
	}


	/// <summary>
	/// go to next set of stars, if all stars are collected
	/// </summary>
	public void countStars() {
		starCounter ++;
		if(starCounter >= totalStars) {
			this.Invoke("reanimateStars", 2f);
		}
	}

	public void reanimateStars() {
		starCounter = 0;
		enableRows ++;

		foreach(Star star in stars) {
			star.reanimate();
		}
	}
	
	/// <summary>
	/// uses for editor debug options
	/// </summary>
	/// <param name="scale">Scale.</param>
	public void scaleStars(int scale) {
		foreach(Star star in stars) {
			star.transform.localScale = new Vector3(scale, scale, scale);
		}
	}

	/// <summary>
	/// uses for editor debug options
	/// </summary>
	/// <param name="enable">If set to <c>true</c> enable.</param>
	public void toggleStarAvailability(bool enable) {
		foreach(Star star in stars) {
			star.toggleAvailability(enable);
		}
		starsEnabled = enable;
	}

	/// <summary>
	/// Final step of the init chain. It hands control back to Main.
	/// </summary>
	public void activateScene() {


		Main.currentFieldOfView = gridData.fieldOfView;
		TunnelSystem.setItemButtons();

		main.onSceneItemsComplete();
	}


	public WheelVehicle addVehicle(string vehicleName) {
		
		GameObject vehicle = (GameObject)Instantiate(Resources.Load("Vehicles/" + vehicleName));
		vehicle.name = vehicleName;
		vehicle.transform.SetParent(vehicleHolder);
		WheelVehicle wheelVehicle = vehicle.transform.Find("body").GetComponent<WheelVehicle>();
		wheelVehicle.vehicleName = vehicleName;
		wheelVehicle.active = false;
		// Vehicles.vehicles.Count + 1 continues the 1-based numbering used during level load.
		wheelVehicle.setStartProps(Vehicles.vehicles.Count + 1);
		wheelVehicle.hideCharacter();
		this.vehicles.Add(wheelVehicle);

		// register into vehicles
		Vehicles.register(wheelVehicle);


		return wheelVehicle;

	}


	public void initBlocks() {
		// Blocks and covers are set up only outside the level state.
		if(UI.state != UI.State.level) {
			for(int i= 0; i < items.Count; i++) {
				ColliderItem colliderItem = items[i];
				if(colliderItem.block) {
					colliderItem.initBlock();
				}
			}
		}
	}


	public void initBlockCover() {
		if(UI.state != UI.State.level) {
			for(int i= 0; i < items.Count; i++) {
				ColliderItem colliderItem = items[i];
				if(colliderItem.blockCover) {
					colliderItem.initBlockCover();
				}
			}
		}
	}


	/// <summary>
	/// prepare grid to load a new level
	/// </summary>
	public void resetScene() {
		
		// destroy items from grid
		ColliderItem[] itemsArray = items.ToArray();
		for (int i = itemsArray.Length -1; i >= 0; i--) {
			ColliderItem item = itemsArray[i];
			item.deleteReferencesAndDestroy();
		}
		items.Clear();


		// destroy vehicles from grid
		foreach (Transform child in vehicleHolder) {
			Destroy(child.gameObject);
		}


		// destroy stars from grid
		foreach(Star star in stars) {
			star.deleteItem();
		}
		stars.Clear();

		
		// clean lists
		vehicles.Clear();
		// Cleared alongside the local list so the static registry matches the emptied grid.
		Vehicles.reset();


		// destroy scene
		if(currentScene) {
			Destroy(currentScene);
			Destroy(currentScene.gameObject);
		}


		// create unused memory of loadND images
		Main.unloadUnusedAssets();

	}
	
	
	/// <summary>
	/// set each item in the build mode
	/// </summary>
	public void setToEditMode() {

		// deactivate render for all items
		airVehicleHolder.SetActive(false);
		for(int i = 0; i < airVehicles.Count; i++) {
			AirVehicle airVehicle = airVehicles[i];
			airVehicle.setInactive();

		}

		for(int i = 0; i < items.Count; i++) {
			ColliderItem item = items[i];
			item.setToEditMode();

		}
	}
	
	/// <summary>
	/// set each item in the game mode
	/// </summary>
	public void setToGameMode() {
		
		// activate render for all items
		airVehicleHolder.SetActive(true);
		for(int i = 0; i < airVehicles.Count; i++) {
			AirVehicle airVehicle = airVehicles[i];
			airVehicle.setActive();
		}
		
		for(int i = 0; i < items.Count; i++) {
			ColliderItem item = items[i];
			item.setToGameMode();

		}
	}

	/// <summary>
	/// use when game starts to set collider for all blocks
	/// </summary>
	public void setBlockCollider() {
		for(int i = 0; i < items.Count; i++) {
			ColliderItem colliderItem = items[i];
			if(colliderItem.block)
				if(colliderItem.block.type != Block.Type.water)
					colliderItem.block.setCollider();

		}
	}

	
	/// <summary>
	/// prepare game for overview mode
	/// </summary>
	public void setToOverviewMode() {

		if(airVehicleHolder)
			airVehicleHolder.SetActive(false);
		if(Main.touchManager.activeVehicle && Main.touchManager.activeVehicle.airtimeCounter)
			Main.touchManager.activeVehicle.airtimeCounter.reset();

		// deactivate render for planes
		for(int i = 0; i < airVehicles.Count; i++) {
			AirVehicle airVehicle = airVehicles[i];
			if(airVehicle) 
				airVehicle.setInactive();
		}

	}

	
	/// <summary>
	/// adds an item to the grid
	/// </summary>
	/// <param name="item">Item.</param>
	public void addItem(ColliderItem item) {
		// Duplicates are ignored, so adding the same item twice keeps a single entry.
		if(!items.Contains(item)) {
			items.Add(item);
		}
	}
	
	/// <summary>
	/// remove an item from the grid
	/// </summary>
	/// <param name="item">Item.</param>
	public void removeItem(ColliderItem item) {
		if(items.Contains(item)) {
			items.Remove(item);
		}
	}


	public void toggleAnims(bool enable) {
		for(int i = 0; i < items.Count; i++) {
			ColliderItem item = items[i];
			item.toggleAnim(enable);
		}
	}

	public void toggleDriver(string driverName) {
		gridData.driver = driverName;
		Main.touchManager.activeVehicle.setDriver(driverName);
	}


	/// <summary>
	/// Shows only the objects whose box overlaps the camera frustum rectangle. Box sizes differ per
	/// kind: 24 units for hidden items, 8 for animated items and stars, 20 for vehicles.
	/// </summary>
	private void setAnimatedItemVisibility () {

		Vector3 size = new Vector3(Main.cameraController.frustrumSize.x, Main.cameraController.frustrumSize.y, 0);
		Vector2 posCenter = new Vector2(Camera.main.transform.position.x, Camera.main.transform.position.y);
		Bounds camBounds = new Bounds(posCenter, size);




		// set visibility of hidden items
		if(UI.state == UI.State.level) {
			for(int i = hiddenItems.Length -1; i >= 0; i--) {
				GameObject hiddenItem = hiddenItems[i];
				Vector2 pos = new Vector2(hiddenItem.transform.position.x, hiddenItem.transform.position.y);
				Bounds bounds = new Bounds(pos, new Vector3(24, 24, 0));
				if(bounds.Intersects(camBounds)) {
					// activate
					hiddenItem.SetActive(true);
				}
				else {
					// deactivate
					hiddenItem.SetActive(false);
				}
			}
		}




		// set visibility of animated items
		for(int i = animatedItems.Length -1; i >= 0; i--) {
			GameObject animatedItem = animatedItems[i];

			Vector2 pos = new Vector2(animatedItem.transform.position.x, animatedItem.transform.position.y);
			Bounds bounds = new Bounds(pos, new Vector3(8, 8, 0));
			if(bounds.Intersects(camBounds)) {
				// activate
				animatedItem.SetActive(true);

			}
			else {
				// deactivate
				animatedItem.SetActive(false);
			}
		}

		//
		// set visibility of animated stars
		for(int i = animatedStars.Length -1; i >= 0; i--) {
			Star animatedStar = animatedStars[i];
			
			Vector2 pos = new Vector2(animatedStar.transform.position.x, animatedStar.transform.position.y);
			Bounds bounds = new Bounds(pos, new Vector3(8, 8, 0));
			if(bounds.Intersects(camBounds)) {
				// activate
				animatedStar.gameObject.SetActive(true);
				
			}
			else {
				// deactivate
				animatedStar.gameObject.SetActive(false);
			}
		}

		

		//
		// set visibility of drivers

		for(int i = Vehicles.vehicleList.Length -1; i >= 0; i--) {
			WheelVehicle vehicle = Vehicles.vehicleList[i];
			Vector2 pos = new Vector2(vehicle.transform.position.x, vehicle.transform.position.y);
			Bounds bounds = new Bounds(pos, new Vector3(20, 20, 0));
			// The active vehicle is never hidden. Only inactive ones are culled.
			if(!vehicle.active) {
				if(bounds.Intersects(camBounds)) {
					// activate
					vehicle.gameObject.SetActive(true);
					
				}
				else {
					// deactivate
					vehicle.gameObject.SetActive(false);
				}
			}
		}

	}


	private void Update() {

		// don't perform update, when canvas is closed
		if(Main.touchManager.enabled) {
			this.setAnimatedItemVisibility();
		}

		// update planes
		if(airVehicleHolder) {
			// Planes move only while their holder is active. Edit and overview modes switch it
			// off.
			if(airVehicleHolder.activeSelf){
				for(var i = 0; i < airVehicles.Count; i++) {
					AirVehicle airVehicle = airVehicles[i];
					airVehicle.move();
				}
			}
		}
	}
}
