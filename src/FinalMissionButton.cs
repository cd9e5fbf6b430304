/*
 * After a completed press, replays the mission through the final panel when replay is set;
 * otherwise it deletes the mission.
 */
using UnityEngine;

public class FinalMissionButton : ButtonBase {

	public MissionFinalPanel missionFinalPanel;
	public bool replay;

	// Use this for initialization
	void Start () {
		callback = setAction;
	}
	
	public void setAction ()
	{
		if(replay)
			missionFinalPanel.replayMission ();
		else
			missionFinalPanel.deleteMission ();
	}
}
