/*
 * Places an editor item on the level grid and switches it between edit and play. Awake gathers
 * renderers, rays and optional components. insertToGrid and inheritPosition put the item at a grid
 * cell, and addToGame registers it with the grid and with the mission, camera and tunnel systems.
 * A drag runs setStartOffset, then startDrag, then dragItem on each move, then stopDrag, which
 * settles the item at previewPos or deletes it when deleteFlag is set or it left the playable
 * area. deleteReferencesAndDestroy undoes those registrations before it destroys the preview and
 * the object.
 */
using UnityEngine;
using System.Collections.Generic;

public class ColliderItem : GridItemUtils {
	[HideInInspector]
	public MissionBase missionBase;
	public bool isStamp = true;
	public string	previewName;

	[HideInInspector]
	public Vector2	defaultGridMultiplier;
	/// <summary>
	/// Rows at or below this value show baseStand instead of stand in setStands; with the default
	/// 1, rows 0 and 1 get baseStand.
	/// </summary>
	public int		baseStandDeleteOffset = 1;
	public int		itemGridWidth = 1;
	public int		itemGridHeight = 1;
	public Vector2	gridMultiplier = new Vector2(1, 1);

	/// <summary>
	/// Of these category flags, only FX and hideItem are read here: FX skips grid snapping in
	/// inheritPosition, and hideItem registers the object as hidden with the grid.
	/// </summary>
	public bool BG;
	public bool DECO;
	public bool COLLIDER;
	public bool FX;
	public bool hideItem;

	[HideInInspector]
	public Grid			grid;
	[HideInInspector]
	public bool			isActive;
	[HideInInspector]
	public bool			changedGridID;
	[HideInInspector]
	public bool			deleteFlag;

	[HideInInspector]
	public Tile			tile;
	[HideInInspector]
	public int			tileID;
	[HideInInspector]
	public string		decoName;

	[HideInInspector]
	public int			tunnelID;

	[HideInInspector]
	public Block		block;
	[HideInInspector]
	public BlockCover	blockCover;

	public List<ColliderItem> protectedItems;

	/// <summary>
	/// gameTriggerList entries are forced to triggers whenever they are enabled or toggled, while
	/// gameColliderList follows the argument of toggleColliderTrigger.
	/// </summary>
	public List<Collider2D>	gameColliderList;
	public List<Collider2D>	gameTriggerList;
	public List<Transform>	rayList;

	/// <summary>
	/// Enabled by setToEditMode and disabled by setToGameMode, both without a null check, so it
	/// must be assigned.
	/// </summary>
	public Collider2D dragCollider;

	public GameObject baseImage;
	public GameObject baseStand;
	public GameObject stand;
	[HideInInspector]
	public GameObject	gridPreview;
	public GameObject	preview;
	private GameObject	previewHolder;

	public SpriteRenderer		renderer;
	private SpriteRenderer		previewRenderer;
	public Transform			imageHolder;
	public Transform			rayHolder;

	private List<ItemRenderer>	rendererList;

	private bool				getHit;
	private Vector3				startPos;
	private Vector2				pivotPoint;
	/// <summary>
	/// Item position minus touch point, set in setStartOffset, so the item keeps the same distance
	/// from the finger while dragged.
	/// </summary>
	private Vector3				offset;
	private int					defaultSortingOrder;
	private string				defaultSortingLayer;
	/// <summary>
	/// Gates dragItem; true from startDrag until stopDrag.
	/// </summary>
	private bool				movable;

	[HideInInspector]
	public Curve curve;
	public int baseStandOffset;

	public FixedSizeItem fixedSizeItem;
	public MissionItem missionItem;
	public Tunnel tunnel;
	public Grabber grabber;
	public Balloons balloons;
	public DamagedLane damagedLane;

	public List<GameObject> editPreview;
	public List<GameObject> skeletonAnim;

	/// <summary>
	/// Taken from the block's bottom neighbour in startDrag and cleared at the end of stopDrag.
	/// </summary>
	public ColliderItem firstBottomNeighbor;

	[HideInInspector]
	public bool			isInsideSreen = true;

	private void Awake () {
		previewRenderer = renderer;
		if(preview) {
			preview.SetActive(false);
		}
		if(gridPreview) {
			gridPreview.SetActive(false);
		}

		defaultGridMultiplier = gridMultiplier;

		grid = Main.grid;
		previewHolder = GameObject.Find("PreviewHolder");

		// Keeps the layer of the last direct child that has a SpriteRenderer; deeper children are
		// not checked here, unlike setRendererList.
		foreach(Transform gameObjectTransform in imageHolder) {
			SpriteRenderer sprite = gameObjectTransform.GetComponent<SpriteRenderer>();
			if(sprite) {
				defaultSortingLayer = sprite.sortingLayerName;
			}
		}

		block = transform.GetComponent<Block>();
		blockCover = transform.GetComponent<BlockCover>();

		rendererList = new List<ItemRenderer>();
		setRendererList(imageHolder);

		rayList = new List<Transform>();
		// Each direct child of rayHolder, which must be assigned, becomes a ray passed to
		// ToolPanelUtils during drag and placement.
		foreach(Transform ray in rayHolder) {
			rayList.Add(ray);
		}

		tile = transform.GetComponent<Tile>();

		if(transform.Find("curve")) {
			curve = transform.Find("curve").GetComponent<Curve>();
		}

		setModuol(renderer);
		setProps(this);
	}

	/// <summary>
	/// Depth-first walk of the whole hierarchy; an ItemRenderer is collected only on objects that
	/// also carry a SpriteRenderer, but recursion also continues below objects without one.
	/// </summary>
	private void setRendererList(Transform parentTransform) {
		foreach(Transform gameObjectTransform in parentTransform) {
			SpriteRenderer sprite = gameObjectTransform.GetComponent<SpriteRenderer>();
			if(sprite) {
				ItemRenderer itemRenderer = sprite.GetComponent<ItemRenderer>();
				if(itemRenderer) {
					rendererList.Add(itemRenderer);
				}
			}
			setRendererList(gameObjectTransform);
		}
	}

	/// <summary>
	/// Places an item from a GridItemData record and switches it straight to game mode; unlike
	/// inheritPosition and addToGame, it does not call grid.addItem.
	/// </summary>
	public void insertToGrid(GridItemData gridItemData) {
		if(hideItem) {
			Main.grid.addHiddenItem(gameObject);
		}

		setModuol(renderer);
		name = gridItemData.name;
		decoName = gridItemData.decoName;
		transform.SetParent(Main.colliderHolder);

		// Cells are square: both axes use Main.gridWidth.
		gridSize = new Vector2(Main.gridWidth, Main.gridWidth);
		halfGridSize = new Vector2(gridSize.x * 0.5f, gridSize.y * 0.5f);

		// Example: gridWidth 64, cell 3 and moduloX 1 give x = 3 * 64 + 32 * 1 = 224, the cell
		// centre; with moduloX 0 the item sits on the edge at 192.
		float xPos = gridItemData.xPos * gridSize.x + halfGridSize.x * moduloX;
		float yPos = gridItemData.yPos * gridSize.y + halfGridSize.y * moduloY;

		if(tile) {
			tile.setTile(gridItemData.tile);
		}
		tileID = gridItemData.tile;

		tunnelID =  gridItemData.tunnelID;

		// False keeps the tunnelID read from the data rather than taking TunnelSystem.currentID.
		setTunnel(false);

		transform.localPosition = new Vector3(xPos, yPos, 0);

		setProps(this);
		setPreviewPosition(this, new Vector3(xPos, yPos, 0));

		setToGameMode();

		// gridID comes straight from the data cell, not from the computed position; setStands
		// recomputes it from localPosition only when both stands exist.
		gridID = new Vector2(gridItemData.xPos, gridItemData.yPos);
		lastGridID = gridID;
		
		registerMissionBase();

		setStands();
	}

	/// <summary>
	/// FX pieces are not snapped and sit at the touch point. All others snap to inheritGridID.
	/// Either way gridID becomes inheritGridID.
	/// </summary>
	public void inheritPosition (Vector2 inheritGridID, Vector3 touchPos) {
		setModuol(renderer);
		transform.SetParent(Main.colliderHolder);

		float xPos = 0f;
		float yPos = 0f;

		if(!FX) {
			gridSize = new Vector2(Main.gridWidth, Main.gridWidth);
			halfGridSize = new Vector2(gridSize.x * 0.5f, gridSize.y * 0.5f);

			xPos = inheritGridID.x * gridSize.x + halfGridSize.x * moduloX;
			yPos = inheritGridID.y * gridSize.y + halfGridSize.y * moduloY;
			
			transform.localPosition = new Vector3(xPos, yPos, 0);

			setProps(this);
			setPreviewPosition(this, new Vector3(xPos, yPos, 0));
		} else {
			xPos = touchPos.x;
			yPos = touchPos.y;

			setProps(this);
			setPreviewPosition(this, new Vector3(xPos, yPos, 0));

			// For FX, previewPos as left by setPreviewPosition becomes the world position of both
			// the item and its preview.
			transform.position = previewPos;
			this.preview.transform.position = this.previewPos;
		}

		this.gridID = inheritGridID;
		lastGridID = gridID;

		grid.addItem(this);

		setStands();
	}

	/// <summary>
	/// With generateNewID the tunnel takes TunnelSystem.currentID; in either case it is registered
	/// with TunnelSystem again.
	/// </summary>
	private void setTunnel (bool generateNewID) {
		if(tunnel) {
			if(generateNewID) {
				tunnelID = TunnelSystem.currentID;
			}
			tunnel.setTunnelID(tunnelID);
			TunnelSystem.registerTunnel(tunnel);
		}
	}

	/// <summary>
	/// Higher rows show stand, and baseImage then takes over row 0 and below by hiding baseStand.
	/// Example with offset 1: row 0 shows only baseImage, row 1 baseStand, row 2 stand. Without
	/// both stands, gridID is not refreshed before the baseImage check.
	/// </summary>
	public void setStands() {
		if(baseStand && stand) {
			setGridID(transform.localPosition);

			if(gridID.y <= baseStandDeleteOffset) {
				baseStand.SetActive(true);
				stand.SetActive(false);
			} else {
				baseStand.SetActive(false);
				stand.SetActive(true);
			}
		}

		if(baseImage) {
			if(gridID.y <= 0) {
				baseImage.SetActive(true);
				if(baseStand) {
					baseStand.SetActive(false);
				}
			} else {
				baseImage.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Leaves the item in edit mode, derives gridID from localPosition, gives a tunnel a fresh ID
	/// and lets block and cover pieces detect their neighbours.
	/// </summary>
	public void addToGame () {
		if(hideItem) {
			Main.grid.addHiddenItem(gameObject);
		}

		grid.addItem(this);

		setToEditMode();
		setProps(this);
		setGridID(transform.localPosition);
		setStands();

		if(tunnel) {
			setTunnel(true);
		}

		initBlock();
		initBlockCover();

		registerMissionBase();
	}

	public void initBlock() {
		if(block) {
			block.dectectNeighborBlock();
		}
	}

	public void initBlockCover() {
		if(blockCover) {
			blockCover.dectectNeighborBlock();
		}
	}

	public void toggleAnim(bool enable) {
		if(tile) {
			tile.toggleAnim(enable);
		}
	}

	/// <summary>
	/// Searches only direct children; every MissionBase found is added to the manager, but the
	/// field keeps the last one, which is the one deleteReferencesAndDestroy removes.
	/// </summary>
	private void registerMissionBase() {
		foreach(Transform gameObjectTransform in transform) {
			MissionBase missionBase = gameObjectTransform.GetComponent<MissionBase>();
			if(missionBase) {
				this.missionBase = missionBase;
				Main.missionManager.addMissionBase(missionBase);
			}
		}

		if(fixedSizeItem) {
			Main.cameraController.registerFixedSizeItem(fixedSizeItem);
		}

		if(missionItem) {
			Main.missionManager.addMissionItem(missionItem);
		}
	}

	private void setToDragLayer() {
		foreach(ItemRenderer itemRenderer in rendererList) {
			itemRenderer.setToDragLayer();
		}
	}

	private void setToDefaultLayer () {
		foreach(ItemRenderer itemRenderer in rendererList) {
			itemRenderer.setToDefaultLayer();
		}
	}

	/// <summary>
	/// Returns the flag actually stored. When this item has a block and activeItem has a block or
	/// cover, a true result from this block's dectectNeighborBlock forces the flag off and the item
	/// stays fully shown.
	/// </summary>
	public bool setDeleteFlag (bool delete, ColliderItem activeItem) {
		bool neighborsComplete = false;

		if(block && activeItem) {
			if(activeItem.block) {
				neighborsComplete = block.dectectNeighborBlock();

			}

			if(activeItem.blockCover) {
				neighborsComplete = block.dectectNeighborBlock();
			}
		}

		if(!neighborsComplete) {
			setAlpha(delete);

			deleteFlag = delete;
		} else {
			setAlpha(false);

			deleteFlag = false;
		}

		return deleteFlag;
	}

	/// <summary>
	/// Every ItemRenderer receives the flag, and skeleton animations are hidden whether delete is
	/// true or false.
	/// </summary>
	public void setAlpha(bool delete) {
		if(isActive && gridPreview) {
			gridPreview.gameObject.SetActive(!delete);
		}

		foreach(ItemRenderer itemRenderer in rendererList) {
			itemRenderer.setDeleteFlag(delete);
		}
		foreach(GameObject go in skeletonAnim) {
			go.SetActive(false);
		}
	}

	/// <summary>
	/// Block and cover items rebuild the grid's blocks after removal; an item with both runs
	/// initBlocks twice.
	/// </summary>
	public void deleteItem() {
		deleteReferencesAndDestroy();

		if (block) {
			grid.initBlocks();
		}
		if (blockCover) {
			grid.initBlocks();
		}
	}

	/// <summary>
	/// Destroy is deferred to the end of the frame, so the calls after it still run on a live
	/// object.
	/// </summary>
	public void deleteReferencesAndDestroy() {
		if(hideItem) {
			Main.grid.removeHiddenItem(gameObject);
		}

		removeFromGrid();

		if(fixedSizeItem) {
			Main.cameraController.removeFixedSizeItem(fixedSizeItem);
		}
		if(missionBase) {
			Main.missionManager.removeMissionBase(missionBase);
		}
		if(missionItem) {
			Main.missionManager.removeMissionItem(missionItem);
		}
		if(tunnel) {
			TunnelSystem.removeTunnel(tunnel);
		}
		if(grabber) {
			grabber.deleteItem();
		}
		

		if(preview) {
			Destroy(preview);
		}

		if(gameObject) {
			Destroy(gameObject);
		}

		ToolPanelUtils.removeFromOverlays(this);

		Destroy(this);
	}

	public void removeFromGrid () {
		grid.removeItem(this);
	}

	/// <summary>
	/// Turns on the drag collider, turns off game colliders, shows edit previews, hides animations
	/// and makes the box body kinematic so physics no longer moves it.
	/// </summary>
	public void setToEditMode () {
		dragCollider.enabled = true;
		dragCollider.gameObject.SetActive(true);
		enableGameCollider(false);

		foreach(GameObject go in editPreview) {
			go.SetActive(true);
		}
		foreach(GameObject go in skeletonAnim) {
			go.SetActive(false);
		}

		if(box) {
			box.body.isKinematic = true;
		}

		if (grabber) {
			if (grabber.wheelVehicle) {
				grabber.wheelVehicle.exitGrabberInEditMode(grabber);
			}
		}

		if(damagedLane) {
			damagedLane.setDefaultState();
		}
	}

	/// <summary>
	/// Order matters: enableGameCollider forces triggers on, then toggleColliderTrigger(false)
	/// makes gameColliderList solid again while gameTriggerList stays triggers. Water blocks skip
	/// setCollider.
	/// </summary>
	public void setToGameMode () {	
		dragCollider.enabled = false;
		enableGameCollider(true);
		toggleColliderTrigger(false);

		foreach(GameObject go in editPreview) {
			go.SetActive(false);
		}
		foreach(GameObject go in skeletonAnim) {
			go.SetActive(true);
		}

		if(box) {
			box.body.isKinematic = false;
		}

		if(damagedLane) {
			damagedLane.setDefaultState();
		}

		if(block) {
			if(block.type != Block.Type.water) {
				block.setCollider();
			}
		}
		
	}

	private void setPreviewToFront () {
		renderer.sortingLayerName = "dragLayer";
		renderer.sortingOrder = 1000;
	}


	//========================= FLOATING STAMP

	public void setAsPencil() {
		preview.SetActive(false);
		Destroy(imageHolder.gameObject);
		Destroy(this.dragCollider);
		destroyGameCollider();
		rayHolder.gameObject.SetActive(true);

		Destroy(this);
	}

	public void setTile(int id) {
		if (tile) {
			tile.setTile(id);
			tileID = id;
		}
	}

	/// <summary>
	/// Destroys colliders, moves renderers to the drag layer, attaches a fresh grid preview and
	/// numbers a tunnel with currentID without registering it.
	/// </summary>
	public void setAsStamp () {
		preview.SetActive(false);
		isActive = true;

		if(gridPreview) {
			gridPreview.SetActive(true);
		}

		Destroy(this.dragCollider);
		destroyGameCollider();

		setToDragLayer();
		addGridPreview();

		if(tunnel) {
			tunnel.setTunnelID(TunnelSystem.currentID);
		}
	}

	/// <summary>
	/// DestroyImmediate removes them at once; destroyed entries stay in the lists and test false,
	/// so the null checks in the other loops skip them.
	/// </summary>
	private void destroyGameCollider () {
		for(int i = 0; i < gameColliderList.Count; i++) {
			Collider2D collider = gameColliderList[i];
			if(collider) {
				DestroyImmediate(collider);
			}
		}

		for(int i = 0; i < gameTriggerList.Count; i++) {
			Collider2D collider = gameTriggerList[i];
			if(collider) {
				DestroyImmediate(collider);
			}
		}
	}

	public void enableGameCollider (bool enable) {
		for(int i = 0; i < gameColliderList.Count; i++) {
			Collider2D collider = gameColliderList[i];
			if(collider) {
				collider.enabled = enable;
			}
		}

		for(int i = 0; i < gameTriggerList.Count; i++) {
			Collider2D collider = gameTriggerList[i];
			if(collider) {
				collider.enabled = enable;
				collider.isTrigger = true;
			}
		}
	}

	/// <summary>
	/// The argument applies only to gameColliderList; gameTriggerList is always set to trigger.
	/// </summary>
	public void toggleColliderTrigger (bool trigger) {
		for(int i = 0; i < gameColliderList.Count; i++) {
			Collider2D collider = gameColliderList[i];
			if(collider) {
				collider.isTrigger = trigger;
			}
		}

		for(int i = 0; i < gameTriggerList.Count; i++) {
			Collider2D collider = gameTriggerList[i];
			if(collider) {
				collider.isTrigger = true;
			}
		}
	}

	/// <summary>
	/// Destroys any existing preview first, then loads ColliderItemPreviews/ plus previewName from
	/// Resources and resets it to the item's origin at unit scale.
	/// </summary>
	public void addGridPreview () {
		deleteGridPreview();

		if(transform) {
			gridPreview = (GameObject)Instantiate(Resources.Load("ColliderItemPreviews/" + previewName));
			gridPreview.transform.SetParent(transform);
			gridPreview.transform.localPosition = new Vector3(0, 0, 0);
			gridPreview.transform.localScale = new Vector3(1, 1, 1);
		}
	}

	public void deleteGridPreview () {
		if(gridPreview) {
			Destroy(gridPreview);
		}
	}

	/// <summary>
	/// Example: item at (100, 50) touched at (110, 40) gives offset (-10, 10), so the preview stays
	/// on the item. The item shrinks to 0.8 over 0.3 seconds until resetScale.
	/// </summary>
	public void setStartOffset (Vector3 touchPos) {
		isInsideSreen = true;
		isActive = true;

		offset = transform.localPosition - touchPos;
		setPreviewPosition(this, touchPos + offset);

		LeanTween.cancel(gameObject);
		LeanTween.scale(gameObject, new Vector3(0.8f, 0.8f, 0.8f), 0.3f).setEase(LeanTweenType.easeOutQuad);

		
}
	/// <summary>
	/// Cancelling first stops a running shrink before scaling back to 1.
	/// </summary>
	public void resetScale() {
		LeanTween.cancel(gameObject);
		LeanTween.scale(gameObject, new Vector3(1f, 1f, 1f), 0.05f).setEase(LeanTweenType.easeOutQuad);
	}

	/// <summary>
	/// Relies on offset from setStartOffset. Detaches the preview to the item's parent, shows stand
	/// and grid preview, and records lastGridID as the reference for changedGridID.
	/// </summary>
	public void startDrag (Vector3 touchPos) {
		movable = true;
		
		resetScale();
		
		addGridPreview();
		SoundFX.playSound("AddPreview");
		
		preview.SetActive(false);
		preview.transform.SetParent(transform.parent.transform);
		changedGridID = false;

		if(baseStand) {
			baseStand.SetActive(false);
		}
		if(stand) {
			stand.SetActive(true);
		}
		if(gridPreview) {
			gridPreview.SetActive(true);
		}
		
		startPos = touchPos;
		
		rayHolder.gameObject.SetActive(true);
		
		setProps(this);
		setPreviewPosition(this, touchPos + offset);
		setGridID(previewPos);
		
		lastGridID = gridID;
		
		setToDragLayer();

		isActive = true;

		if(block) {
			block.setState(Block.State.lane);
			block.setActive(true);
			if(block.bottomNeighbor) {
				firstBottomNeighbor = block.bottomNeighbor;
			}
		}
	}

	public void dragItem (Vector3 touchPos) {
			if (movable) {
				// The first active drag with a non-zero previewPos.x claims
				// touchManager.currentColliderItem.
				if (isActive && previewPos.x != 0 && !Main.touchManager.currentColliderItem) {
					Main.touchManager.currentColliderItem = this;
				}

				// Touch plus offset, minus the parent's local position. Example: touch (200, 120),
				// offset (-10, 10) and parent at (50, 0) give (140, 130).
				Vector3 targetPos = new Vector3(touchPos.x + offset.x - transform.parent.transform.localPosition.x, touchPos.y + offset.y - transform.parent.transform.localPosition.y, 0);
				preview.transform.localPosition = targetPos;

				setPreview(preview.transform.localPosition);

				if(!deleteFlag) {
					// Outside means previewPos.y at or below 0, or gridID.y under baseStandOffset;
					// with offset 2, row 1 gives 1 - 2 < 0, so the item fades and counts as
					// outside.
					if((gridID.y - baseStandOffset) < 0 || previewPos.y <= 0) {
						setAlpha(true);
						isInsideSreen = false;
					} else {
						setAlpha(false);
						isInsideSreen = true;
					}
				}

				setStands();
			}		
	}

	/// <summary>
	/// changedGridID stays set once raised, until stopDrag clears it.
	/// </summary>
	public void setPreview (Vector3 touchPos) {
		setProps(this);
		setPreviewPosition(this, touchPos);

		if(gridID != lastGridID) {
			changedGridID = true;
		}

		ToolPanelUtils.dectectOvelays(rayList, preview.transform, this);
		setGridID(touchPos);
	}

	/// <summary>
	/// Acts only when isActive. On placement, replaceItem decides whether the item itself moves to
	/// previewPos; the preview goes back under the item hidden, layers are restored and replaceItem
	/// runs again after gridID is updated.
	/// </summary>
	public void stopDrag (bool reset) {
		movable = false;

		deleteGridPreview();
		
		resetScale();

		if(isActive) {
			if(!deleteFlag && isInsideSreen) {
				SoundFX.playSound("editor_pointerUp");

				if(gridPreview) {
					gridPreview.SetActive(false);
				}

				bool isReplaced = ToolPanelUtils.replaceItem(this, rayList);
		
				if(isReplaced) {
					transform.localPosition = previewPos;
				}
				preview.transform.localPosition = previewPos;
				preview.transform.SetParent(transform);

				preview.SetActive(false);
				rayHolder.gameObject.SetActive(false);
				setToDefaultLayer();

				isActive = false;
				
				setGridID(previewPos);
				ToolPanelUtils.replaceItem(this, rayList);

				setStands();

				if(balloons) {
					balloons.setDefaultposition();
				}
			} else {
				// The effect still reads transform after deleteItem because Destroy is deferred.
				deleteItem();
				setAlphaDeletFX();
			}
		}

		if(block) {
			block.setActive(false);
		}
		// Cover overlays are cleared and grid blocks rebuilt even when the item was not active.
		if(blockCover) {
			blockCover.deleteOverlays();
			grid.initBlocks();
		}

		changedGridID = false;
		firstBottomNeighbor = null;
	}

	public void setAlphaDeletFX () {
		SoundFX.playSound("editor_delete");
		// The particle goes under the item's grandparent at the item's world position.
		ToolPanelUtils.addParticle(transform.parent.transform.parent.transform, (Vector2)transform.position);
	}
}
