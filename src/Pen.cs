/*
 * Places collider items on the editor grid while an item is dragged. startDrag fetches an instance
 * by name as a preview, sets it up as a stamp or a pencil and parents it to previewHolder.
 * dragItem follows the pointer, and setPreview snaps through the inherited grid helpers and calls
 * addNewItem whenever the snapped position changes. A pencil inserts a copy at each new cell
 * during the drag, drawing ramps and lanes as stepped or level lines; a stamp only checks overlaps
 * while dragging and inserts once in stopDrag if inside the screen. addOverlay schedules a delayed
 * overlay insert that a double click turns into deleting the clicked item.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Pen : GridItemUtils
{
	public bool dragging;
	public Transform itemHolder;
	public Transform imageHolder;
	public Transform previewHolder;
	public GameObject drawTrigger;

	public bool isStamp = true;

	public GameObject hammer;
	public Animator anim;
	
	[HideInInspector]
	public bool isActive;
	[HideInInspector]
	public bool startDragging;
	[HideInInspector]
	public ColliderItem colliderItem;
	[HideInInspector]
	public Block block;
	
	private int defaultSortingOrder;

	private GameObject preview;
	
	private List<Transform> rayList;
	
	private string currentItemName;
	
	private Vector2 firstDrawingPos;
	private Vector2 firstDrawingGridID;
	private float startTime;
	private Tile tile;
	private string newItemName;
	private Vector3 newTouchPos;
	private ColliderItem clickedColliderItem;

	/// <summary>
	/// Hidden until startDrag activates it.
	/// </summary>
	public void Start(){
		gameObject.SetActive(false);
		hammer.SetActive(false);
	}

	public void startDrag(Vector3 touchPos, string itemName){
		startDragging = true;
		currentItemName = itemName;
		
		previewPos = new Vector3(touchPos.x, touchPos.y, 0);
		lastPos = previewPos;
		drawTrigger.transform.position = touchPos;
		startTime = Time.time;
		// An x of -100 marks that no ramp or lane line has started; setPreview tests x < -1.
		firstDrawingPos = new Vector2(-100, -100);
		
		GameObject newItem = Instances.getItem(currentItemName);
		if(newItem){
			newItem.name = currentItemName;
			colliderItem = newItem.GetComponent<ColliderItem>();
			block = colliderItem.transform.GetComponent<Block>();
		}
		if(colliderItem){
			setProps(colliderItem);
			dragging = false;
			// In build mode every item is forced to stamp behaviour, whatever the instance had.
			if(toolPanel.toolState == ToolPanel.ToolState.build){
				colliderItem.isStamp = true;
			}
			isStamp = colliderItem.isStamp;
			rayList = colliderItem.rayList;
			setModuol(colliderItem.renderer);
			if(colliderItem.isStamp == false){
				colliderItem.setAsPencil();
			}else{
				colliderItem.setAsStamp();
			}
			foreach(GameObject previewObject in colliderItem.editPreview){
				previewObject.SetActive(true);
			}
			foreach(GameObject animObject in colliderItem.skeletonAnim){
				animObject.SetActive(false);
			}
			preview = colliderItem.gameObject;
			preview.transform.SetParent(previewHolder);
			setProps(colliderItem);
			setPreviewPosition(colliderItem, touchPos);
			setGridID(previewPos);
			preview.transform.localPosition = previewPos;
			preview.SetActive(false);
			
			transform.localPosition = previewPos;
			if(isStamp){
				hammer.SetActive(false);
			}else{
				hammer.SetActive(true);
			}
			setGridID(previewPos);
			setPreviewToPosition(previewPos);

			isActive = true;
			if(preview)preview.SetActive(true);
			gameObject.SetActive(true);
			
			tile = colliderItem.tile;
			// A tile picks a random variant once per drag; addNewItem passes its seletedID to
			// every inserted copy, so all copies from one drag match.
			if(tile){
				tile.setRandomTile();
			}
			
			if(colliderItem.block){
				colliderItem.block.setActive(true);
			}
		}
	}
	
	public void removeColliderItem(){
		isActive = false;
		CancelInvoke();
		if(colliderItem){
			colliderItem.deleteItem();
		}
		if(preview)Destroy(preview);
	}
	
	public  void dragItem(Vector3 touchPos){
		dragging = true;
		// Converts to the parent's frame by subtracting its world position only; the parent's
		// rotation and scale are not applied.
		Vector3 localTouchPos = new Vector3(touchPos.x - transform.parent.transform.position.x, touchPos.y - transform.parent.transform.position.y, 0);
		transform.localPosition = localTouchPos;
		setPreview(transform.localPosition);
		if(colliderItem && toolPanel.currentItemName != "none"){
			if(colliderItem.deleteFlag == false){
				// An item whose base row, gridID.y minus baseStandOffset, is below 0 is marked
				// outside the screen and drawn with setAlpha(true); e.g. gridID.y 1 and offset 2
				// give -1.
				if(gridID.y - colliderItem.baseStandOffset < 0){
					colliderItem.setAlpha(true);
					colliderItem.isInsideSreen = false;
				}else{
					colliderItem.setAlpha(false);
					colliderItem.isInsideSreen = true;
				}
			}
			colliderItem.setStands();
		}
		if(colliderItem)colliderItem.setGridID(Utils.getTouchPos(Input.mousePosition));
	}
	
	public void setPreview(Vector3 touchPos){
		// In draw mode, ramps and lanes snap to drawTrigger's position instead of the touch and
		// add an item only when the snapped x changes.
		if(toolPanel.toolState == ToolPanel.ToolState.draw && (toolPanel.currentItemName == "RampLeft" || toolPanel.currentItemName == "RampRight" || toolPanel.currentItemName == "Lane")){
			setPreviewToPosition(drawTrigger.transform.position);
			setGridID(drawTrigger.transform.position);
			if(previewPos.x != lastPos.x){
				float newYPos = previewPos.y;
				// The first changed column fixes the line start. From y0 with w = Main.gridWidth,
				// RampRight dragged right gets y0+w, y0+2w, ..., and dragged left subtracts w;
				// RampLeft is mirrored and Lane keeps y0.
				if(firstDrawingPos.x < -1){
					firstDrawingPos = previewPos;
					firstDrawingGridID = gridID;
				}else{
					if(previewPos.x > lastPos.x){
						if(toolPanel.currentItemName == "RampRight"){
							newYPos = firstDrawingPos.y + Main.gridWidth;
						}else if(toolPanel.currentItemName == "RampLeft"){
							newYPos = firstDrawingPos.y - Main.gridWidth;
						}
					}else if(previewPos.x < lastPos.x){
						if(toolPanel.currentItemName == "RampRight"){
							newYPos = firstDrawingPos.y - Main.gridWidth;
						}else if(toolPanel.currentItemName == "RampLeft"){
							newYPos = firstDrawingPos.y + Main.gridWidth;
						}
					}
					if(toolPanel.currentItemName == "Lane"){
						newYPos = firstDrawingPos.y;
					}
				}
				// Written back so the next column steps from this one.
				firstDrawingPos.y = newYPos;
				setPreviewToPosition(new Vector3(previewPos.x, newYPos, previewPos.z));
				setGridID(touchPos);
				addNewItem(false);
				lastPos = previewPos;
			}
		}else{
			setPreviewToPosition(touchPos);
			setGridID(touchPos);
			// Every other item inserts whenever the snapped position differs from the last insert.
			if(previewPos != lastPos){
				addNewItem(false);
				lastPos = previewPos;
			}
		}
		if(colliderItem){
			if(isStamp){
				// Stamps only test overlaps during the drag; their insertion happens in stopDrag.
				ToolPanelUtils.dectectOvelays(rayList, preview.transform, colliderItem);
			}
		}
	}
	
	public void setPreviewToPosition(Vector3 touchPos){
		setProps(colliderItem);
		setPreviewPosition(colliderItem, touchPos);
		// A pencil preview moves at once; a stamp preview is moved each frame by Update.
		if(preview && !isStamp)preview.transform.localPosition = previewPos;
	}
	
	private void Update(){
		if(isActive){
			if(preview && isStamp)preview.transform.localPosition = previewPos;
		}
	}
	
	public void stopDrag(){
		CancelInvoke();
		preview.transform.localPosition = previewPos;
		ToolPanelUtils.dectectOvelays(rayList, preview.transform, colliderItem);
		if(colliderItem.deleteFlag == false){
			if(colliderItem){
				if(gridID.y - colliderItem.baseStandOffset < 0){
					colliderItem.isInsideSreen = false;
				}else{
					colliderItem.isInsideSreen = true;
				}
			}
			if(isStamp){//insert item if it is a stamp
				// A stamp released outside the screen is deleted and shows the delete effect
				// instead of being inserted.
				if(colliderItem && colliderItem.isInsideSreen){
					transform.position = previewPos;
					addNewItem(true);
				}else if(colliderItem){
					colliderItem.deleteItem();
					colliderItem.setAlphaDeletFX();
				}
			}
			if(colliderItem.block){
				colliderItem.block.setActive(false);
			}
		}else{
			colliderItem.deleteItem();
		}
		if(colliderItem.blockCover){
			colliderItem.blockCover.deleteOverlays();
		}
		isActive = false;
		startDragging = false;
		Destroy(preview);
		gameObject.SetActive(false);
		hammer.SetActive(false);
	}
	
	public void deletePen(){
		CancelInvoke();
		isActive = false;
		startDragging = false;
		Destroy(preview);
		gameObject.SetActive(false);
		hammer.SetActive(false);
	}

	public void addOverlay(Vector3 touchPos, string itemName, ColliderItem clickedItem){
		newItemName = itemName;
		newTouchPos = touchPos;
		clickedColliderItem = clickedItem;
		// insertOverlay runs after 0.25 s and reads doubleClick only then.
		InvokeRepeating("insertOverlay", 0.25f, 0);
	}
	
	private void insertOverlay(){
		if(Main.touchManager.doubleClick == false){
			ColliderItem newColliderItem = ToolPanelUtils.initColliderItem(itemHolder, newItemName, newTouchPos);
			if(newColliderItem){
				// The new item is kept only if the clicked item has a layer flag (COLLIDER, FX, BG
				// or DECO) that the new one lacks; otherwise it is deleted.
				if(clickedColliderItem.COLLIDER && !newColliderItem.COLLIDER ||
					clickedColliderItem.FX && !newColliderItem.FX ||
					clickedColliderItem.BG && !newColliderItem.BG ||
					clickedColliderItem.DECO && !newColliderItem.DECO){
					bool overwrite = ToolPanelUtils.overwriteItem(newColliderItem.rayList, newColliderItem, true, true);
					setPreviewPosition(newColliderItem, newTouchPos);
					newColliderItem.transform.localPosition = previewPos;
					newColliderItem.setGridID(previewPos);
				}else{
					newColliderItem.deleteItem();
				}
			}
		}else if(clickedColliderItem){
			// On a double click the clicked item is deleted instead of getting an overlay.
			clickedColliderItem.deleteItem();
		}
	}

	private void addNewItem(bool finalInsert){
		if(colliderItem || toolPanel.toolState == ToolPanel.ToolState.draw){
			if(toolPanel.currentItemName != "none"){
				// overwriteItem decides whether the cells may take the item; DECO items are
				// inserted whatever it returns.
				bool overwrite = ToolPanelUtils.overwriteItem(rayList, colliderItem, finalInsert, dragging);
				if(overwrite || colliderItem.DECO){
					// A pencil inserts on every call; a stamp only on the final insert from
					// stopDrag.
					if(!isStamp || finalInsert){
						ColliderItem newColliderItem = ToolPanelUtils.initColliderItem(itemHolder, currentItemName, previewPos);
						if(newColliderItem){
							if(tile){
								newColliderItem.setTile(tile.seletedID);
							}
							ToolPanelUtils.addParticle(itemHolder, previewPos);
							hammer.transform.position = previewPos;
							anim.Play("hammer");
							SoundFX.playSound("editor_build");
						}
					}
				}else if(!dragging){
					// When no drag took place, a refused position deletes the item.
					colliderItem.deleteItem();
				}
			}
		}
	}
}
