/*
 * Shows a vertically scrolled list of ItemOverviewButtons that slides in and out of view. Awake
 * collects the buttons under this object, records the holder's default y and, if the previous
 * editor state was the bottom tray, parks the list and background below view and hides them. While
 * enabled, Update turns mouse press, drag and release into scrolling of holder; a drag of 16 units
 * resets every button, and release tweens the list to a row boundary or clamps it to either end.
 * moveIn and moveOut animate the panel open and closed, each cancelling running tweens first.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
public class ItemOverviewPanel : MonoBehaviour
{
	public BottomTray bottomTray;
	public RectTransform sizer;
	public RectTransform top;
	public RectTransform holder;
	public RectTransform bg;
	public RectTransform bgFace;

	/// <summary>
	/// Row pitch in anchored units that stopMovePanel snaps the list to.
	/// </summary>
	public int rowHeight;
	public List <ItemOverviewButton> buttons;
	public ItemType itemType;
	
	private bool enable = true;
	private bool touchBegan;
	/// <summary>
	/// Set once a drag passes 16 units, so the buttons are reset only once per drag.
	/// </summary>
	private bool resetActiveButtons;
	/// <summary>
	/// Holder y minus pointer y at press, so the list follows the pointer without jumping to it.
	/// </summary>
	private float offset;
	/// <summary>
	/// Holder y at press; compared with the current y for the reset threshold and for the snap
	/// direction.
	/// </summary>
	private float lastYPos;
	/// <summary>
	/// Holder y at Awake; the upper scroll limit and the target of moveIn.
	/// </summary>
	private float defaultYPos;
	
	public enum ItemType
	{
		collider,
		cars,
	}
	
	private void Awake(){
		buttons = new List<ItemOverviewButton>();
		searchButtons(transform);
		defaultYPos = holder.anchoredPosition.y;
		setToBottomPosition();
	}
	/// <summary>
	/// Depth-first; a child that has an ItemOverviewButton is not searched further, so buttons
	/// nested inside another button are not collected.
	/// </summary>
	private void searchButtons(Transform parentTransform){
		foreach(Transform child in parentTransform){
			ItemOverviewButton button = child.GetComponent <ItemOverviewButton>();
			if(button){
				button.init(this);
				buttons.Add(button);
			}else{
				searchButtons(child);
			}
		}
	}
	/// <summary>
	/// Collider panels make every button available; for cars a button becomes available only if a
	/// car in ScoreData has the same name ignoring case, e.g. "Truck" matches "truck".
	/// </summary>
	public void setButtons(){
		foreach(ItemOverviewButton button in buttons){
			button.setStatus();
			button.setUnavailable();
			if(itemType == ItemType.collider){
				button.setAvailable();
			}else if(itemType == ItemType.cars){
				foreach(Car car in ScoreData.data.cars){
					car.unlocked = true;
					if(button.name.ToLower() == car.name.ToLower()){
						button.setAvailable();
					}
				}
			}
		}
	}
	
	private void Update(){
		if(enable){
			// Presses on the UI border neither start nor move a scroll.
			if(!TouchManager.touchUIBorder){
				if(Input.GetMouseButtonDown (0)){
					startPanel ();
				}
				if(touchBegan){
					movePanel ();
				}
				if(Input.GetMouseButtonUp (0) && touchBegan){
					stopMovePanel ();
				}
			}
		}
	}
	
	public void setEnable(bool val){
		enable = val;
	}
	/// <summary>
	/// Ends the current scroll drag without a snap; buttons call it when a press turns into a
	/// selection or a drag-out.
	/// </summary>
	public void deactivatePanel(){
		touchBegan = false;
	}
	private void startPanel(){
		offset = holder.anchoredPosition.y - Input.mousePosition.y;
		lastYPos = holder.anchoredPosition.y;
		touchBegan = true;
		resetActiveButtons = false;
	}
	private void movePanel(){
		holder.anchoredPosition = new Vector3 (holder.anchoredPosition.x, Input.mousePosition.y + offset);
		if(!resetActiveButtons){
			// E.g. with lastYPos 0, moving the holder to y 20 crosses the 16-unit threshold and
			// clears every button's highlight and pending selection.
			if(Mathf.Abs(lastYPos - holder.anchoredPosition.y) >= 16){
				resetActiveButtons = true;
				foreach(ItemOverviewButton button in buttons){
					button.resetButton();
				}
			}
		}
	}
	private void stopMovePanel(){
		// Stops a snap or slide still running, so only the new tween writes the holder position.
		killTweens();
		touchBegan = false;
		float endPoint = holder.anchoredPosition.y;
		bool movedUp = true;
		// movedUp is false when the list moved down (y decreased) since the press. That decides
		// which neighbouring row to snap to.
		if(lastYPos > endPoint){
			movedUp = false;
		}
		// Lower clamp: with sizer height 600 and top y 1000 the bound is -400, so a release at
		// -450 tweens to -400; a release above defaultYPos returns to it.
		if(holder.anchoredPosition.y < (sizer.sizeDelta.y - top.anchoredPosition.y)){
			endPoint = -(top.anchoredPosition.y - sizer.sizeDelta.y);
		}else if(holder.anchoredPosition.y > defaultYPos){
			endPoint = defaultYPos;
		}else{
			// Rows are counted from y 0 by absolute value: with rowHeight 100 and y -250 the row
			// is 2, snapping to -300 after a downward move and to -200 otherwise.
			int currentRow = (int)(Mathf.Abs(holder.anchoredPosition.y) / rowHeight);
			if(movedUp == false){
				endPoint = -(rowHeight * (currentRow + 1));
			}else{
				endPoint = -(rowHeight * currentRow);
			}
		}
		LeanTween.value(gameObject, holder.anchoredPosition.y, endPoint, 0.25f).setEase(LeanTweenType.easeOutCubic).setOnUpdate(moveToEndPos);
	}
	private void moveToEndPos(float yPos){
		holder.anchoredPosition = new Vector3 (holder.anchoredPosition.x, yPos);
	}
	
	/// <summary>
	/// Disables scrolling, then slides the list down by top's y. The background is hidden and the
	/// state returns to bottomTray only if the state is still closeOverview when the slide ends.
	/// </summary>
	public void moveOut(){
		killTweens();
		enable = false;
		// The target -top.y is the same parked position setToBottomPosition uses.
		LeanTween.value(gameObject, holder.anchoredPosition.y, -top.anchoredPosition.y, 0.25f).setEase(LeanTweenType.easeOutCubic).setOnUpdate(moveToOutPosition).setOnComplete(()=>{
			gameObject.SetActive(false);
			if(EditorPanelManager.state == EditorPanelManager.State.closeOverview){
				bg.gameObject.SetActive(false);
				EditorPanelManager.setState(EditorPanelManager.State.bottomTray);
			}
		});
	}
	
	private void moveToOutPosition(float yPos){
		holder.anchoredPosition = new Vector2 (holder.anchoredPosition.x, yPos);
		// While the overview is closing, the background follows the list once the list's top drops
		// below the sizer height, kept offset by top's y minus bgFace's height.
		if(EditorPanelManager.state == EditorPanelManager.State.closeOverview){
			if(holder.anchoredPosition.y + top.anchoredPosition.y < sizer.sizeDelta.y){
				float afterY = yPos + (top.anchoredPosition.y - bgFace.sizeDelta.y);
				bg.anchoredPosition = new Vector2 (bg.anchoredPosition.x, afterY);
			}
		}
	}
	
	/// <summary>
	/// Passing null resets every button, as moveIn does.
	/// </summary>
	public void resetButtons(ItemOverviewButton selectedButton){
		foreach(ItemOverviewButton button in buttons){
			if(button!=selectedButton)button.resetButton();
		}
	}
	
	public void moveIn(){
		resetButtons(null);
		foreach(ItemOverviewButton button in buttons){
			// The highlighted button is the active vehicle on a cars panel, or the tool panel's
			// current item on a collider panel, matched exactly by itemName.
			if(((itemType == ItemType.cars) && (Main.touchManager.activeVehicle.vehicleName == button.itemName)) || ((itemType==ItemType.collider) && (Main.touchManager.toolPanel.currentItemName == button.itemName))){
				button.setActive();
			}
		}	
		UI.moveInCharacterPanels();
		killTweens();
		// This parks and hides the panel only when the last state was bottomTray; the SetActive
		// calls after it show it again so the slide starts from below.
		setToBottomPosition();
		gameObject.SetActive(true);
		bg.gameObject.SetActive(true);
		// Scrolling turns back on only when the slide-in completes; moveOut had turned it off.
		LeanTween.value(gameObject, holder.anchoredPosition.y, defaultYPos, 0.45f).setEase(LeanTweenType.easeOutCubic).setOnUpdate(moveToInPosition).setOnComplete(()=>{
			enable = true;
		});
		// This tween is tied to bg's own gameObject, which is why killTweens cancels both objects.
		LeanTween.value(bg.gameObject, bg.anchoredPosition.y, 0f, 0.3f).setEase(LeanTweenType.easeOutCubic).setOnUpdate(moveBGToInPosition);
		
	}
	
	private void moveToInPosition(float yPos){
		holder.anchoredPosition = new Vector3 (holder.anchoredPosition.x, yPos);
	}
	
	/// <summary>
	/// Shows the list and background at y 0 without animation and enables scrolling.
	/// </summary>
	public void openPanel(){
		enable = true;
		gameObject.SetActive(true);
		bg.gameObject.SetActive(true);
		holder.anchoredPosition = new Vector3(holder.anchoredPosition.x, 0);
		bg.anchoredPosition = new Vector3(holder.anchoredPosition.x, 0);
	}
		
	private void moveBGToInPosition(float yPos){
		bg.anchoredPosition = new Vector3 (holder.anchoredPosition.x, yPos);
	}
	
	private void killTweens(){
		LeanTween.cancel(gameObject);
		LeanTween.cancel(bg.gameObject);
	}
	private void setToBottomPosition(){
		// Only a transition from the bottom tray parks the panel; otherwise its position and
		// visibility are kept.
		if(EditorPanelManager.lastState == EditorPanelManager.State.bottomTray){
			holder.anchoredPosition = new Vector2 (holder.anchoredPosition.x, -top.anchoredPosition.y);
			bg.anchoredPosition = new Vector2 (bg.anchoredPosition.x, -bgFace.sizeDelta.y);
			gameObject.SetActive(false);
			bg.gameObject.SetActive(false);
		}
	}
}
