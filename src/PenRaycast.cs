/*
 * Draws copies of an item onto a 3.75-unit grid while dragging, using child RayBoxes to block
 * cells where a ray hits. Start caches grid constants, the sprite renderers and ray boxes. It also
 * records whether the item's width and height in whole cells are odd, which shifts snapping by
 * half a cell. startDrag moves the preview under the ColliderItems holder and enables the rays.
 * Each dragItem casts the rays, follows the pointer and, when nothing hit and the snapped cell
 * changed, copies the named object from "Instances/" with a particle and a scale-up tween.
 * stopDrag returns the preview and hides the object.
 */
using UnityEngine;
using System.Collections.Generic;

public class PenRaycast : MonoBehaviour
{
	public SpriteRenderer renderer;
	public GameObject preview;
	public Transform imageHolder;
	public Transform rayHolder;
	public Collider2D dragCollider;
	
	private List<SpriteRenderer> rendererList;
	private List<RayBox> rayList;

	public Animator anim;
	
	private string currentItemName;
	
	private float gridWidth = 3.75f;
	private float halfGridWidth;
	private float multiplier;
	
	private int colID;
	private int rowID;
	
	private Vector2 gridID;
	
	private Vector3 previewPos;
	private Vector3 lastPos;
	
	private int defaultSortingOrder;
	
	private Transform itemHolder;
	private bool getHit;
	private bool isActive;
	private int moduloX;
	private int moduloY;

	public void Start(){
		multiplier = 1/gridWidth;
		halfGridWidth = gridWidth/2;
		preview.SetActive(false);
		itemHolder = GameObject.Find("ColliderItems").transform;
		rendererList = new List<SpriteRenderer>();
		rayList = new List<RayBox>();
		foreach(Transform t in imageHolder){ //Search SpriteRenderer
			SpriteRenderer sr = t.GetComponent<SpriteRenderer>();
			if(sr){
				defaultSortingOrder = sr.sortingOrder;
				rendererList.Add(sr);
			}
		}
		foreach(Transform t in rayHolder){ //Search RayBox
			RayBox box = t.GetComponent<RayBox>();
			if(box){
				rayList.Add(box);
			}
		}
		rayHolder.gameObject.SetActive(false);
		// moduloX is 1 for an odd whole-cell width: an 8-wide sprite is 2.13 cells, so 2 and
		// modulo 0; a 12-wide one is 3.2 cells, so 3 and modulo 1.
		float sizeInCells = renderer.bounds.size.x/gridWidth;
		int wholeCells = (int)sizeInCells;
		moduloX = wholeCells % 2;
		sizeInCells = renderer.bounds.size.y/gridWidth;
		wholeCells = (int)sizeInCells;
		moduloY = wholeCells % 2;
	}
	
	private void sortingOrder(int id){
	}
	
	public void startDrag(Vector3 touchPos, string itemName){
		currentItemName = itemName;
		Vector3 newPos = new Vector3(touchPos.x, touchPos.y, 0);
		lastPos = newPos;
		preview.transform.SetParent(itemHolder);
		preview.SetActive(true);
		rayHolder.gameObject.SetActive(true);
		setGridID(newPos);
		sortingOrder(10);
		isActive = true;
	}
	private void setRaycasting(){
		getHit = false;
		// Every box is cast even after a hit; a single hit blocks insertion this frame.
		for(int i=0;i<rayList.Count;i++){
			RayBox box = rayList[i];
			if(box.setRay(dragCollider)){
				getHit = true;
			}
		}
	}
	public void dragItem(Vector3 touchPos) {
		setRaycasting();
		Vector3 newTouchPos = new Vector3(touchPos.x - transform.parent.transform.position.x, touchPos.y - transform.parent.transform.position.y, 0);
		transform.localPosition = newTouchPos;
		setPreview(transform.localPosition);
	}
	
	public void setPreview(Vector3 touchPos){
		float finalXPos;
		float finalYPos;
		float xPos = gridID.x * gridWidth;
		float yPos = gridID.y * gridWidth;
		// Distance in cells from the truncated cell index: x 5.625 is 1.5 cells in cell 1, delta
		// 0.5, so it moves outward to 7.5 with moduloX 0, or to 5.625 with moduloX 1.
		float xDelta = Mathf.Abs((touchPos.x * multiplier) - gridID.x);
		float yDelta = Mathf.Abs((touchPos.y * multiplier) - gridID.y);
		// Negative coordinates are mirrored because the cell index truncates toward zero.
		if(xDelta >= 0.5f){
			if(touchPos.x >= 0){
				finalXPos = xPos + gridWidth - (halfGridWidth * moduloX);
			}else{
				finalXPos = xPos - gridWidth + (halfGridWidth * moduloX);
			}
		}else{
			if(touchPos.x >= 0){
				finalXPos = xPos + (halfGridWidth * moduloX);
			}else{
				finalXPos = xPos - (halfGridWidth * moduloX);
			}
		}
		if(yDelta >= 0.5f){
			if(touchPos.y >= 0){
				finalYPos = yPos + gridWidth - (halfGridWidth * moduloY);
			}else{
				finalYPos = yPos - gridWidth + (halfGridWidth * moduloY);
			}
		}else{
			if(touchPos.y >= 0){
				finalYPos = yPos + (halfGridWidth * moduloY);
			}else{
				finalYPos = yPos - (halfGridWidth * moduloY);
			}
		}
		previewPos = new Vector3(finalXPos, finalYPos, 0);
		// A hit on any ray leaves both the preview and insertion where they were.
		if(getHit == false){
			if(previewPos != lastPos){
				// The template is found by the path "Instances/" plus the item name on each
				// insertion and copied under itemHolder at scale 0.
				GameObject newItem = Instantiate(GameObject.Find("Instances/" + currentItemName));
				newItem.transform.SetParent(itemHolder);
				newItem.transform.localPosition = previewPos;
				newItem.transform.localScale = new Vector3(0,0,0);
				GameObject newParticle = Instantiate(GameObject.Find("Instances/particle"));
				newParticle.transform.SetParent(itemHolder);
				newParticle.transform.localPosition = previewPos;
				newParticle.GetComponent<StartParticles>().init();
				// Grows x and y from 0 to 1 over 0.2 s.
				iTween.ScaleTo(newItem, iTween.Hash("x", 1, "y", 1, "z", 0, "easeType", iTween.EaseType.easeOutBack, "time", 0.2f));
				lastPos = previewPos;
			}
			preview.transform.localPosition = previewPos;
		}
		// gridID is updated only after snapping, so each call snaps against the cell of the
		// previous touch.
		setGridID(touchPos);
	}
	
	public void stopDrag(){
		// Leaves this object at the last snapped position, with the preview back under it at its
		// origin.
		transform.position = previewPos;
		preview.transform.SetParent(transform);
		preview.transform.localPosition = new Vector3(0,0,0);
		preview.SetActive(false);
		rayHolder.gameObject.SetActive(false);
		sortingOrder(defaultSortingOrder);
		isActive = false;
		gameObject.SetActive(false);
	}
	
	private void setGridID(Vector3 touchPos){
		// The casts truncate toward zero, so -1 and +1 units both give cell 0.
		gridID.x = (int)(touchPos.x * multiplier);
		gridID.y = (int)(touchPos.y * multiplier);
	}	
}
