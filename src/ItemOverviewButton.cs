/*
 * Handles press and release on one item tile of the scrolling overview panel. A press enlarges the
 * image. For a bundle-unlocked or free item, it also highlights the tile, has the panel reset the
 * other tiles, and schedules selectButton 0.1 s later, which schedules dragOut 0.45 s after that
 * if the item is available. Releasing first cancels those calls and shrinks the image; when the
 * shrink ends, the item is selected and the overview closed, or a locked item opens the purchase
 * teaser.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class ItemOverviewButton : ItemButtonBase, IPointerDownHandler, IPointerUpHandler
{
	[HideInInspector]
	private bool isSelected;
	private ItemOverviewPanel itemOverviewPanel;
	/// <summary>
	/// Called by ItemOverviewPanel while it collects buttons; caches the image's resting local y so
	/// resetButton and setActive can return the jump animation to it.
	/// </summary>
	public void init(ItemOverviewPanel panel){
		itemOverviewPanel = panel;
		if(bg)bg.SetActive (false);
		imageYPos = image.transform.localPosition.y;
	}
	public void OnPointerDown (PointerEventData eventData){
		if(isEnable){
			TouchManager.dragItemIn = true;
			isSelected = true;
			// Grows the image by 15%, e.g. a scale of (1, 1) becomes (1.15, 1.15) over 0.1 s, with
			// z fixed at 1.
			LeanTween.scale (image.gameObject, new Vector3(imageScale.x * 1.15f, imageScale.y * 1.15f, 1f), 0.1f).setEase (LeanTweenType.easeOutCirc);
			if(BundleSettings.unlocked || freeItem){
				// The delayed call is tied to this gameObject, so LeanTween.cancel(gameObject) in
				// OnPointerUp or resetButton also stops the hold-to-drag chain.
				LeanTween.delayedCall(gameObject, 0.1f, selectButton);
				if(bg)bg.SetActive (true);
				itemOverviewPanel.resetButtons(this);
			}else{
				SoundFX.playSound("toolPanelLockedItem");
			}
		}
	}
	private void selectButton(){
		if(available){
			SoundFX.playSound("toolPanelItemSelect");
			LeanTween.delayedCall(gameObject, 0.45f, dragOut);
		}else{
			SoundFX.playSound("toolPanelLockedItem");
		}
	}
	public void OnPointerUp (PointerEventData eventData){
		// isSelected makes a release count only after an accepted press that resetButton has not
		// cleared since, e.g. by the panel starting to scroll.
		if(isEnable && isSelected){
			isSelected = false;
			itemOverviewPanel.deactivatePanel();
			LeanTween.cancel(gameObject);
			SoundFX.playSound("pointerUp");
			LeanTween.scale (image.gameObject, imageScale, 0.2f).setEase (LeanTweenType.easeOutCirc).setOnComplete(
				() => {
					if(BundleSettings.unlocked || freeItem){
						toolPanel.selectItem(itemName, null, this);
						UI.setItemAsUsed(itemName);
						EditorPanelManager.setState(EditorPanelManager.State.closeOverview);
						if(bg)bg.SetActive (false);
						if(itemType == ItemType.car)toggleVehicle();
					}else if(!BundleSettings.unlocked && !unlocked){
						// Reached only when neither the bundle nor freeItem applies; the teaser
						// opens only if the item is also not unlocked, otherwise nothing happens.
						UI.openIAPTeaser();
					}
				});
			TouchManager.touchUIElement = true;
		}
	}
	/// <summary>
	/// Snaps the tile back at once with zero-duration tweens; cancelling this gameObject's tweens
	/// also drops any pending selectButton or dragOut.
	/// </summary>
	public void resetButton(){
		isSelected = false;
		LeanTween.cancel(gameObject);
		LeanTween.scale (image.gameObject, imageScale, 0f).setEase (LeanTweenType.easeOutCirc);
		if(bg)bg.SetActive (false);
		ButtonAnimations.stopButtonAnim(image.gameObject);
		LeanTween.moveLocalY (image.gameObject, imageYPos, 0);
	}
	/// <summary>
	/// Runs only after a hold of 0.55 s (0.1 + 0.45); resetButton clears isSelected, so the later
	/// pointer-up does nothing.
	/// </summary>
	private void dragOut(){
		if(BundleSettings.unlocked || freeItem){
			SoundFX.playSound("dragOut");
			itemOverviewPanel.deactivatePanel();
			UI.setItemAsUsed(itemName);
			EditorPanelManager.setState(EditorPanelManager.State.closeOverview);
			toolPanel.selectItem(itemName, null, null);
			toolPanel.dragOutItem(itemName, itemType);
			TouchManager.dragItemIn = true;
			TouchManager.touchEnable = true;
			resetButton();
		}
	}
	/// <summary>
	/// Used by the panel's moveIn on the tile of the item in use: highlight plus a jump animation
	/// around the cached rest y.
	/// </summary>
	public void setActive(){
		if(bg)bg.SetActive (true);
		ButtonAnimations.stopButtonAnim(image.gameObject);
		ButtonAnimations.startButtonJump(image.gameObject, imageYPos);
	}
}
