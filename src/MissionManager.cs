/*
 * Runs the collect missions. Mission items and bases register themselves here. openStartPanel
 * handles the gas station on the spot; for other missions it opens the start panel and turns off
 * the base colliders. startMission builds a selection of up to five items, activates one of them
 * at random and shows the marker. Each collected item leaves the selection and the next is chosen
 * two seconds later. deleteMission and closeMission undo this state, and the active vehicle's
 * truck component receives the start and stop events.
 */
using System;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;
using Random = UnityEngine.Random;

using UnityEngine.SceneManagement;


public class MissionManager : MonoBehaviour
{
    /// <summary>
    /// Items still to collect in the current mission. MissionMarker reads this list every frame.
    /// </summary>
    public List<MissionItem> currentSelection = new List<MissionItem>();
    public MissionStartPanel missionStartPanel;
    public MissionFinalPanel missionFinalPanel;
    public MissionEventButton missionEventButton;
    public MissionCounter missionCounter;
    public MissionMarker missionMarker;
    public MissionItem currentMissionItem;

    public bool missionEvent;
    public int missionLen;
    public bool catchItem;

    public string missionName;
    public string vehicleName;

    List<MissionBase> missionBases = new List<MissionBase>();
    List<MissionItem> missionItems = new List<MissionItem>();
    List<MissionItem> defaultMissionItems = new List<MissionItem>();
    List<MissionItem> regularMissionItems = new List<MissionItem>();
    int regularNum;
    int defaultNum;
    /// <summary>
    /// Size of one mission. Regular items fill it first and default items make up the rest.
    /// </summary>
    int maxItemNum = 5;
    Firetruck firetruck;
    Garbagetruck garbagetruck;
    Buildertruck buildertruck;

    int itemCount;

    public void addMissionItem(MissionItem missionItem)
    {
        if (!missionItems.Contains(missionItem))
        {
            missionItems.Add(missionItem);
        }
    }

    public void removeMissionItem(MissionItem missionItem)
    {
        if (missionItems.Contains(missionItem))
        {
            missionItems.Remove(missionItem);
        }

        // The item counts only while the tool is enabled and the mission still has items left.
        if ((TouchManager.toolEnable) && (currentSelection.Count > 0))
        {
            countMissionItem(missionItem);
        }
    }

    public void openStartPanel(string newMissionName, string newVehicleName, float xPos, Vector3 buttonPos, bool replay)
    {
        missionName = newMissionName;
        vehicleName = newVehicleName;
        // The gas station skips item selection. It freezes the vehicle and plays the fuel sounds,
        // and finishGasstation reverses these steps.
        if (newMissionName == "gasstation")
        {
            missionCounter.startMission();
            Main.touchManager.activeVehicle.deactivatePhysics(Main.touchManager.activeVehicle.transform);
            SoundFX.playSound("gasstation_fuelDoorOpen");
            SoundFX.playSound("gasstation_fuel");
        }
        else
        {
            missionEventButton.setIcon(newMissionName);
            if (!replay)
            {
                missionStartPanel.openPanel(missionName, vehicleName, buttonPos);
            }

            // Base colliders stay off while a mission is under way; resetMissionItems turns them
            // back on.
            foreach (MissionBase missionBase in missionBases)
            {
                missionBase.deactivateCollider();
            }
        }
    }

    public void setEvent(bool enable)
    {
        missionEvent = enable;
    }

    public void finishGasstation()
    {
        Main.touchManager.activeVehicle.activatePhysics(Main.touchManager.activeVehicle.transform);
        Main.touchManager.setOpenUIPanel(false);
        missionCounter.deleteMission();
        SoundFX.playSound("gasstation_fuelDoorClose");
        SoundFX.playSound("gasstation_finish");
        SoundFX.stopSound("gasstation_fuel");
    }

    /// <summary>
    /// An item outside the selection is not counted, but it still fades the marker and stops the
    /// button scaling.
    /// </summary>
    public void countMissionItem(MissionItem missionItem)
    {
        catchItem = false;
        if (currentSelection.Contains(missionItem))
        {
            currentSelection.Remove(missionItem);
            missionCounter.countItem();
        }

        missionMarker.fadeOut();
        missionEventButton.stopScale();

        if (currentSelection.Count > 0)
        {
            // Schedules the next selectItem two seconds later; CancelInvoke in deleteMission stops
            // it.
            InvokeRepeating("selectItem", 2, 0);
        }
    }

    /// <summary>
    /// Example: with 3 regular and 4 default items, regularNum is 3 and defaultNum is 2, so 2
    /// random defaults and all 3 regulars are picked and missionLen is 5. With 7 regular items, 5
    /// regulars and no defaults are picked.
    /// </summary>
    void setNewMission()
    {
        regularNum = 0;
        defaultNum = 0;
        currentSelection.Clear();
        defaultMissionItems.Clear();
        regularMissionItems.Clear();
        currentSelection = new List<MissionItem>();
        defaultMissionItems = new List<MissionItem>();
        regularMissionItems = new List<MissionItem>();
        foreach (MissionItem missionItem in missionItems)
        {
            if (!missionItem.isDefault)
            {
                regularMissionItems.Add(missionItem);
            }
            else
            {
                defaultMissionItems.Add(missionItem);
            }
        }
        if (regularMissionItems.Count < maxItemNum)
        {
            regularNum = regularMissionItems.Count;
            defaultNum = maxItemNum - regularNum;
        }
        else
        {
            regularNum = maxItemNum;
            defaultNum = 0;
        }

        itemCount = 0;
        if (defaultNum > 0)
        {
            addMissionItems(defaultNum, defaultMissionItems);
        }

        // itemCount is the counter that addMissionItems shares, so it is zeroed before each list.
        itemCount = 0;
        if (regularNum > 0)
        {
            addMissionItems(regularNum, regularMissionItems);
        }

        missionLen = currentSelection.Count;
        selectItem();
    }

    /// <summary>
    /// Needs at least one item in currentSelection. The chosen item is activated with the current
    /// mission name.
    /// </summary>
    void selectItem()
    {
        int randomID = Random.Range(0, currentSelection.Count);
        currentMissionItem = currentSelection[randomID];
        currentMissionItem.activateItem(missionName);
        missionMarker.fadeIn();
    }

    public void startCatchItem()
    {
        catchItem = true;
        missionMarker.fadeOut();
        if (garbagetruck)
        {
            garbagetruck.catchItem();
            missionEventButton.setEnable();
        }
    }


    /// <summary>
    /// Recursive draw without repeats. Each pick is removed from itemList until itemCount reaches
    /// listLen.
    /// </summary>
    void addMissionItems(int listLen, List<MissionItem> itemList)
    {
        if (itemCount < listLen)
        {
            int randomID = Random.Range(0, itemList.Count);
            currentSelection.Add(itemList[randomID]);
            itemList.RemoveAt(randomID);
            itemCount++;
            addMissionItems(listLen, itemList);
        }
    }

    /// <summary>
    /// Sets at most one truck reference, chosen by missionName. Any other name leaves the event
    /// methods with nothing to call.
    /// </summary>
    void defineMissionVehicle()
    {
        if (missionName == "firestation")
        {
            firetruck = Main.touchManager.activeVehicle.GetComponent<Firetruck>();
        }
        else if (missionName == "dustman")
        {
            garbagetruck = Main.touchManager.activeVehicle.GetComponent<Garbagetruck>();
        }
        else if (missionName == "builder")
        {
            buildertruck = Main.touchManager.activeVehicle.GetComponent<Buildertruck>();
        }
    }

    public void startMission()
    {
        setNewMission();
        missionCounter.startMission();
        missionMarker.activate();
        defineMissionVehicle();
        SoundFX.playSound(missionName + "Atmo");
    }

    public void finishMission()
    {
        Main.touchManager.setOpenUIPanel(true);
        missionFinalPanel.openPanel();
    }

    /// <summary>
    /// Resets the items before clearing the counter and building a fresh selection. It keeps the
    /// same mission name and vehicle.
    /// </summary>
    public void replayMission()
    {
        Main.touchManager.setOpenUIPanel(false);
        resetMissionItems();
        missionCounter.deleteMission();
        setNewMission();
        missionCounter.startMission();
        defineMissionVehicle();
    }

    public void closeMission()
    {
        deleteMission();
        onDeleteMission();
    }

    /// <summary>
    /// Cancels any pending selectItem. It then clears the counter, the marker and the truck
    /// references, deactivates the items, and blanks the names.
    /// </summary>
    public void deleteMission()
    {
        CancelInvoke("selectItem");
        missionCounter.deleteMission();
        missionMarker.deactivate();
        if (firetruck)
        {
            firetruck = null;
        }

        if (garbagetruck)
        {
            garbagetruck = null;
        }

        if (buildertruck)
        {
            buildertruck = null;
        }

        resetMissionItems();
        missionName = string.Empty;
        vehicleName = string.Empty;
    }

    public void onDeleteMission()
    {
        Main.touchManager.setOpenUIPanel(false);
        UI.setState(UI.State.level);
        print("onDeleteMission UI Missionbeenden");
    }

    /// <summary>
    /// Deactivates every registered item, not only the current selection, and re-enables the base
    /// colliders that openStartPanel turned off.
    /// </summary>
    public void resetMissionItems()
    {
        foreach (MissionItem missionItem in missionItems)
        {
            missionItem.deactivateItem();
        }

        foreach (MissionBase missionBase in missionBases)
        {
            missionBase.activateCollider();
        }
    }

    public void startMissionEvent()
    {
        if (firetruck)
        {
            firetruck.startEvent();
        }

        if (garbagetruck)
        {
            // catchItem is set by startCatchItem and cleared by countMissionItem.
            garbagetruck.startEvent(catchItem);
        }

        if (buildertruck)
        {
            buildertruck.startEvent();
        }
    }

    public void stopMissionEvent()
    {
        if (firetruck)
        {
            firetruck.stopEvent();
        }

        if (garbagetruck)
        {
            garbagetruck.stopEvent();
        }

        if (buildertruck)
        {
            buildertruck.stopEvent();
        }
    }

    public void addMissionBase(MissionBase item)
    {
        if (!missionBases.Contains(item))
        {
            missionBases.Add(item);
        }
    }

    public void removeMissionBase(MissionBase item)
    {
        if (missionBases.Contains(item))
        {
            missionBases.Remove(item);
        }
    }
}
