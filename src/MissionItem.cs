/*
 * Links one mission target to its Fire, Garbage or Roadwork component. activateItem stores the
 * mission name and activates the matching component, and deactivateItem turns it off again.
 * isActive lets countItem report to the mission manager once per activation. Items marked
 * isDefault add themselves to the mission manager in Start.
 */
using UnityEngine;

public class MissionItem : MonoBehaviour {

	
	public bool isDefault;
	
	public Fire fire;
	public Garbage garbage;
	public Roadwork roadwork;
	
	private string missionName;
	
	public bool isActive=false;
	
	void Start () {
		if (isDefault){
			Main.missionManager.addMissionItem(this);
		}
		isActive=false;
	}

	public void activateItem(string newMissionName){
		missionName = newMissionName;


		isActive=true;

		if (missionName == "firestation"){
			fire.activate();
		}
		if (missionName == "dustman"){
			garbage.activate();
		}
		if (missionName == "builder"){
			roadwork.activate();
		}
		
	}

	public void startCatchItem(){
		Main.missionManager.startCatchItem();
	}
	
	public void countItem(){
		if (isActive){
			isActive=false;
			Main.missionManager.countMissionItem(this);
		}
	}
	
	public void deactivateItem(){
		if (missionName == "firestation"){
			fire.deactivate();
		}
		if (missionName == "dustman"){
			garbage.deactivate();
		}
		if (missionName == "builder"){
			roadwork.deactivate();
		}
		
		isActive=false;
	}
    
}
