using UnityEngine;

public class CloseMissionButton : ButtonBase {

	public MissionManager missionManager;

	// Use this for initialization
	void Start () {
		// Bound in Start, so missionManager must be assigned before the scene starts.
		callback = missionManager.closeMission;
	}
}
