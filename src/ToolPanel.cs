/*
 * Tracks which editor tool or item is selected and keeps the tool buttons, item buttons and scroll
 * panel in step with that choice. Selecting an item drops any tool and returns toolState to build,
 * while selecting the drag or erase tool drops the item and sets currentItemName back to "none".
 * dragOutItem starts a placement while the pointer is down: collider items go to the pen, and
 * vehicles are spawned through the grid and handed to the touch manager. currentItemName,
 * currentItemButton and currentToolButton are the shared state these methods read and reset.
 */
using UnityEngine;
using System.Collections.Generic;


public class ToolPanel : MonoBehaviour 
{
	public Grid grid;
	public GameObject ui;
	public GameObject tools;
	public GameObject toggleButtons;
	public GameObject items;
	public GameObject bg;

	[HideInInspector]
	public ItemButton currentItemButton;
	[HideInInspector]
	public ItemButton lastItemButton;
	[HideInInspector]
	public EditorToggleButton currentToolButton;
	[HideInInspector]
	public GameObject currentButton;
	/// <summary>
	/// "none" means no item is selected; the methods here write it whenever they clear the
	/// selection.
	/// </summary>
	[HideInInspector]
	public string currentItemName = "none";

	public TouchManager touchManager;
	public ItemPanel itemPanel;

	/// <summary>
	/// dragOutItem sets this to true for vehicles, and nothing in this class sets it back to false.
	/// </summary>
	public bool 			dragInVehicle = false;


	public List<EditorToggleButton> toolButtons;
	public EditorToggleButton defaultButton;

	public Pen		pen;
	public Eraser 	eraser;

	public ToolState toolState;
	public ItemState itemState;

	

	public enum ItemState {
		collider,
		car
	};


	public enum ToolState {
		erase,
		drag,
		build,
		draw
	};

	
	/// <summary>
	/// Starts with no item and the build tool, the same state that deactivateTools and
	/// resetAllProperties return to.
	/// </summary>
	void Awake()
	{
		currentItemName = "none";
		this.toolState = ToolState.build;

	}


	public void togglePanel(bool editEnable)
	{

		// The call is ignored while the mouse is held, so the panel does not change in the middle
		// of a gesture.
		if (!TouchManager.mouseIsDown) 
		{
			if(!editEnable)
				deactivateToolPanel();
			else
				activateToolPanel();
		} 

	}

	public void activateToolPanel()
	{

		// Every tool button is switched off when the panel opens, so no tool shows as active until
		// one is picked.
		foreach(EditorToggleButton button in toolButtons)
		{
			button.deactivate();
		}

		TunnelSystem.setItemButtons();
	}


	public void resetToolPanel()
	{

	}


	public void deactivateToolPanel()
	{
		resetToolPanel();
	}



	/// <summary>
	/// Only drag and erase buttons change toolState; a button in any other state still becomes
	/// currentToolButton but leaves the previous toolState in place.
	/// </summary>
	public void selectTool( EditorToggleButton toolButton)
	{

		if(currentToolButton)
			currentToolButton.deactivate();
		

		this.currentToolButton = toolButton;

		if (toolButton.state == EditorToggleButton.State.drag) {
			toolState = ToolState.drag;
		}

		if (toolButton.state == EditorToggleButton.State.erase) {
			toolState = ToolState.erase;
		}


		// With drag or erase, the selected item is cleared but kept in lastItemButton.
		if(toolState == ToolState.drag || toolState == ToolState.erase)
		{
			if(currentItemButton)
			{
				currentItemButton.setInactive();
				lastItemButton = currentItemButton;
			}

			currentItemButton = null;
			currentItemName = "none";

			// On non-mobile builds, drag turns the scroll panel on and erase turns it off.
			if(!Main.isMobil)
			{
				if(toolState == ToolState.drag)
					Main.touchManager.enableScrollPanel(true);
				else if(toolState == ToolState.erase)
					Main.touchManager.enableScrollPanel(false);
			}
		}
	}



	public void resetItems()
	{
		deactivateTools();

		if(currentItemButton)
			currentItemButton.setInactive();

		currentItemName = "none";

	}



	public void deactivateTools()
	{
		if(currentToolButton)
		{
			currentToolButton.deactivate();
		}
		this.currentToolButton = null;
		this.toolState = ToolState.build;
	}

	

	/// <summary>
	/// Either button sets itemState from its item type, and overviewButton wins when both are given
	/// because it is checked second; only button becomes currentItemButton.
	/// </summary>
	public void selectItem(string itemName, ItemButton button = null, ItemOverviewButton overviewButton = null)
	{
		if(button)
		{

			if(button.itemType == ItemButtonBase.ItemType.collider)
				itemState = ItemState.collider;
			else if(button.itemType == ItemButtonBase.ItemType.car)
				itemState = ItemState.car;


			// This also writes "none", which the assignment of itemName below overwrites.
			deactivateItemButton();

			currentItemButton = button;
			lastItemButton = button;
		}
		
		if(overviewButton)
		{
			if(overviewButton.itemType == ItemButtonBase.ItemType.collider)
				itemState = ItemState.collider;
			else if(overviewButton.itemType == ItemButtonBase.ItemType.car)
				itemState = ItemState.car;

		}
		
		currentItemName = itemName;

		// Picking an item always drops the current tool and puts toolState back to build.
		deactivateTools();

		if(EditorPanelManager.state == EditorPanelManager.State.itemOverview ||
		   EditorPanelManager.state == EditorPanelManager.State.carOverview)
			itemPanel.selectItem();
		
		if(!Main.isMobil)
			Main.touchManager.enableScrollPanel(false);
		
	
	}


	public void deactivateItemButton()
	{
		if(currentItemButton)
			currentItemButton.setInactive();

		currentItemName = "none";
	}


	/// <summary>
	/// The pointer position is converted once and then used for both the pen drag and the new
	/// vehicle.
	/// </summary>
	public void dragOutItem(string itemName, ItemButtonBase.ItemType itemType)
	{
		Vector3 mousePos = Utils.getTouchPos(Input.mousePosition);

	

		TouchManager.dragItemIn = true;
		currentItemName = itemName;

		if(itemType ==  ItemButtonBase.ItemType.collider)
		{
			itemState = ItemState.collider;

			// pen.isActive keeps a second pen drag from starting while one is still running.
			if(!pen.isActive)
			{
				pen.startDrag(mousePos, currentItemName);
				pen.isActive = true;
			}
		}
		else
		{
			itemState = ItemState.car;
			dragInVehicle = true;

			// Any existing vehicle with this name is removed first, so the dragged-in vehicle
			// takes its place.
			Vehicles.searchAndDeleteVehicle(itemName);
			
			WheelVehicle newVehicle = grid.addVehicle(itemName);
			// Both currentTouchPos and the transform are set to the pointer, so the vehicle starts
			// directly under it.
			newVehicle.currentTouchPos = mousePos;
			newVehicle.transform.position = mousePos;
			touchManager.startDragNewVehicle(newVehicle);
			itemPanel.selectItem();
		}
		

		
		itemPanel.selectItem();
		TouchManager.dragItemIn = true;
		
	}



	public void deactivateEreaser()
	{
		

	}

	/// <summary>
	/// Unlike resetItems, this also sets currentItemButton and currentToolButton to null.
	/// </summary>
	public void resetAllProperties()
	{
		if(currentItemButton)
			currentItemButton.setInactive();

		currentItemName = "none";
		currentItemButton = null;

		if(currentToolButton)
			currentToolButton.deactivate();
		
		currentToolButton = null;

		this.toolState = ToolState.build;
	}
	
	
	
}
