/*
 * Shared state and visuals for item buttons: lock status from GiftList and BundleSettings, a lock
 * icon loaded from Resources, a background and shadow that mark selection, and the image's rest
 * height used by the lift and jump tweens. setUnavailable recomputes unlocked and availability,
 * and setAvailable then derives available from unlocked. setAvailability greys the button out and
 * resets the tool panel. toggleVehicle focuses the camera on a matching vehicle in the scene or
 * has Vehicles replace it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ItemButtonBase : MonoBehaviour {
    public ToolPanel toolPanel;

    public enum ItemType {
        collider,
        car,
    }
    
    public GameObject lockIcon;
    public bool available;
    public bool unlocked;
    public bool isActive;
    public string itemName;
    public Image image;
    public GameObject shadow;
    public GameObject bg;
    public float imageYPos;
    public Vector3 imageScale;
    public CanvasGroup canvasGroup;
    public bool freeItem;
    public ItemType itemType;
    public bool isEnable = true;

    public void Start() {
        imageScale = image.transform.localScale;
    }

    public void init() {
        imageYPos = image.transform.localPosition.y;
    }

    public void setStatus() {
        freeItem = GiftList.getUnlockedItems(itemName);
    }

    public void setAvailable() {
        // Any existing lock icon is destroyed first, so repeated calls do not stack icons.
        if(lockIcon) {
            Destroy(lockIcon);
            lockIcon = null;
        }
        TunnelItemButton spiral = transform.GetComponent<TunnelItemButton>();
        if(unlocked) {
            available = true;
            if(spiral) {
                spiral.toggleSpiral(true);
            }
        }
        else {
            available = false;
            if(spiral) {
                spiral.toggleSpiral(false);
            }
            addLockIcon("LockIcon");
        }
    }

    public void setUnavailable() {
        available = false;
        if(lockIcon) {
            Destroy(lockIcon);
            lockIcon = null;
        }
        TunnelItemButton spiral = transform.GetComponent<TunnelItemButton>();
        if(spiral) {
            spiral.toggleSpiral(false);
        }
        // Without the global unlock, unlocked comes from GiftList; locked items still get isEnable
        // set to true, so presses reach the locked-sound path in ItemButton.
        if(!BundleSettings.unlocked) {
            unlocked = GiftList.getUnlockedItems(itemName);
            if(!unlocked) {
                addLockIcon("LockIcon");
                isEnable = true;
            }
            if(unlocked) {
                available = true;
            }
        }
        else {
            unlocked = true;
            isEnable = true;
            available = true;
        }
    }

    private void addLockIcon(string iconName) {
        // Loads the prefab by name under ItemButtonAssets, parents it to this button and centres
        // it at unit scale.
        lockIcon = Instantiate(Resources.Load("ItemButtonAssets/" + iconName)) as GameObject;
        lockIcon.transform.SetParent(transform);
        lockIcon.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);
        lockIcon.transform.localScale = new Vector3(1, 1, 1);
    }

    public void setInactive() {
        if(bg) {
            bg.SetActive(false);
        }
        if(shadow) {
            shadow.SetActive(true);
        }
        LeanTween.cancel(image.gameObject);
        LeanTween.moveLocalY(image.gameObject, imageYPos, 0.25f).setEase(LeanTweenType.easeOutBounce);
        isActive = false;
    }

    public void toggleVehicle() {
        // Looks the vehicle up by the GameObject's name, not by itemName.
        WheelVehicle vehicle = Vehicles.getVehicleInScene(name);
        if(vehicle) {
            Main.touchManager.setActiveVehicle(vehicle);
            Main.cameraController.jumpToActiveVehicle(vehicle.transform.position);
        }
        else {
            Vehicles.replaceVehicle(name);
        }
    }

    public void setAvailability(bool enable) {
        if(enable) {
            isEnable = true;
            canvasGroup.alpha = 1;
        }
        else {
            isEnable = false;
            if(shadow) {
                shadow.SetActive(true);
            }
            isActive = false;
            // Only unlocked items fade to 0.3 alpha; locked ones keep their current alpha.
            if(unlocked) {
                canvasGroup.alpha = 0.3f;
            }
            toolPanel.resetAllProperties();
        }
    }
}
