/*
 * Flips the saved music-loop setting on each completed press, shows the matching active or
 * inactive icon and tells the UI. Start syncs the icon with the stored value.
 */
using UnityEngine;

public class LoopButton : ButtonBase {

	public GameObject active;
	public GameObject inactive;

	// Use this for initialization
	void Start () {
		callback = toggleLoop;
		toggleIcon ();
	}

	void toggleLoop ()
	{
		if (GlobalSettings.data.musicLoops) {
			GlobalSettings.setMusicLoop (false);
		} else {
			GlobalSettings.setMusicLoop (true);
		}
		toggleIcon();
		UI.toggleLoops ();
	}

	void toggleIcon ()
	{
		if (GlobalSettings.data.musicLoops) {
			active.SetActive (true);
			inactive.SetActive (false);
		} else {
			active.SetActive (false);
			inactive.SetActive (true);
		}
	}
}
