/*
 * Tool-panel item button that selects its item on release or, when held and moved up more than 5
 * pixels, drags the item out into the scene through toolPanel.dragOutItem. Items unlocked neither
 * by BundleSettings nor by GiftList only play a locked sound and return to inactive on release.
 * While the button is pressed, global touch is disabled; the drag-out path in Update turns it back
 * on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ItemButton : ItemButtonBase, IPointerDownHandler, IPointerUpHandler {
    public ItemCollection itemCollection;
    public bool dragOut;
    public Vector3 defaultPosition;
    private Vector2 startDragPos;
    private bool pointerIsDown;

    public void init() {
        defaultPosition = transform.position;
        imageYPos = image.transform.localPosition.y;
        setInactive();
    }

    private void Update() {
        bool unlockedItem = GiftList.getUnlockedItems(itemName);

        if(BundleSettings.unlocked || unlockedItem) {
            if(pointerIsDown)
                if((startDragPos.y - Input.mousePosition.y) < -5) {
                SoundFX.playSound("dragOut");
                TouchManager.dragItemIn = true;
                TouchManager.touchEnable = true;
                pointerIsDown = false;
                dragOut = true;
                selectItem();
                toolPanel.dragOutItem(itemName, itemType);
                LeanTween.scale(image.gameObject, new Vector3(imageScale.x/4, imageScale.y/4, 1), 0.15f).setOnComplete(() => {
                    LeanTween.scale(image.gameObject, imageScale, 0.15f).setEase(LeanTweenType.easeOutBack);
                });
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData) {
        if(isEnable && !TouchManager.mouseIsDown) {
            setActive();

            bool unlockedItem = GiftList.getUnlockedItems(itemName);

            if(BundleSettings.unlocked || unlockedItem) {
                SoundFX.playSound("toolPanelItemSelect");
                dragOut = false;
                pointerIsDown = true;
                startDragPos = eventData.position;
                // When another button was current, the tool panel deactivates that one first.
                if(toolPanel.currentItemButton != this) {
                    toolPanel.deactivateItemButton();
                }
            }
            else {
                SoundFX.playSound("toolPanelLockedItem");
            }

            TouchManager.touchEnable = false;
            TouchManager.touchUIElement = true;
        }
    }

    public void OnPointerUp(PointerEventData eventData) {
        if(isEnable && !TouchManager.mouseIsDown) {
            bool unlockedItem = GiftList.getUnlockedItems(itemName);

            if(BundleSettings.unlocked || unlockedItem) {
                pointerIsDown = false;
                // A release without a drag on the button that is already current resets the tool
                // panel; otherwise the item is selected, and car items also have their vehicle
                // focused or placed.
                if(!dragOut && toolPanel.currentItemButton == this) {
                    toolPanel.resetAllProperties();
                }
                else {
                    selectItem(); 
                    if(itemType == ItemType.car) {
                        toggleVehicle();
                    }
                }
            }
            else {
                setInactive();
            }
            TouchManager.touchEnable = true;
        }
    }

    public void selectItem() {
        toolPanel.selectItem(itemName, this, null);
        UI.setItemAsUsed(itemName);
        setActive();
    }

    public void setActive() {
        bool unlockedItem = GiftList.getUnlockedItems(itemName);
        if(BundleSettings.unlocked || unlockedItem) {
            bg.SetActive(true);
            shadow.SetActive(false);
            isActive = true;
        }
        ButtonAnimations.stopButtonAnim(image.gameObject);
        // The image lifts 30 units above its rest y, then startLoopAnim hands it over to the jump
        // loop.
        LeanTween.moveLocalY(image.gameObject, imageYPos + 30 , 0.35f).setEase(LeanTweenType.easeOutCirc).setOnComplete(startLoopAnim);
    }

    public void startLoopAnim() {
        // isActive is cleared once the lift ends, although the background still shows the button
        // as selected.
        isActive = false;
        ButtonAnimations.startButtonJump(image.gameObject, imageYPos);
    }
}
