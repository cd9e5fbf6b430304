/*
 * Gathers the ItemButton children of this object in init and calls init on each one. setButtons
 * first resets each button through setUnavailable, then marks collider buttons available, and car
 * buttons only when a car in ScoreData has the same name, ignoring case. setToTray shows the
 * collection with only the chosen button active.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemCollection : MonoBehaviour {
    public enum ItemType {
        collider,
        cars,
    }

    public ItemType itemType;
    public ItemPanel itemPanel;
    [HideInInspector]
    public List<ItemButton> buttons;

    public void init() {
        buttons = new List<ItemButton>();
        foreach(Transform child in transform) {
           ItemButton button = child.GetComponent<ItemButton>();
            if(button) {
                buttons.Add(button);
                button.init();
            }
        }
    }

    public void setButtons() {
        foreach(ItemButton button in buttons) {
            button.setUnavailable();
            if(itemType == ItemType.collider) {
                button.setAvailable();
            }
            else if(itemType == ItemType.cars) {
                foreach(Car car in ScoreData.data.cars) {
                    // Every car is marked unlocked as it is compared, whether or not its name
                    // matches.
                    car.unlocked = true;

                    if(button.name.ToLower() == car.name.ToLower()) {
                        button.setAvailable();
                    }
                }
            }
        }
    }

    public void hidePanel() {
        gameObject.SetActive(false);
    }

    public void setToTray(ItemButton selectedButton) {
        gameObject.SetActive(true);
        foreach(ItemButton button in buttons) {
            if(button != selectedButton) {
                button.setInactive();
            }
        }
        selectedButton.setActive();
        selectedButton.setAvailable();
    }
}
