/*
 * Collects the ItemCollections that are direct children, initialises each and hides all but
 * currentContent. setButtons forwards to every collection; selectItem hides them all and moves the
 * button named like the tool panel's current item into its collection's tray as currentItemButton.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ItemPanel : MonoBehaviour
{
	public ToolPanel toolPanel;
	public ItemCollection currentContent;
	public RectTransform sizer;

	private bool touchBegan;
	
	private List<ItemCollection> contents = new List<ItemCollection>();
	
	private void Awake(){
		foreach(Transform child in transform){
			ItemCollection collection = child.GetComponent<ItemCollection>();
			if(collection){
				contents.Add(collection);
			}
		}
		foreach(ItemCollection collection in contents){
			collection.init();
			if(collection!=currentContent){
				collection.hidePanel();
			}
		}
	}
	
	public void setButtons(){
		foreach(ItemCollection collection in contents){
			collection.setButtons();
		}
	}
	public void selectItem(){
		foreach(ItemCollection collection in contents){
			collection.hidePanel();
			foreach(ItemButton button in collection.buttons){
				// If several collections hold that name, the last match becomes currentItemButton.
				if(button.itemName == toolPanel.currentItemName){
					toolPanel.currentItemButton = button;
					collection.setToTray(button);
				}
			}
		}
	}
}
