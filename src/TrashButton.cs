/*
 * A two-state button whose press, wired through the callback set in Start, swaps the trash and
 * close icons and turns level deletion on or off in the level panel.
 */
using UnityEngine;

public class TrashButton : ButtonBase {

	public GameObject closeIcon;
	public GameObject trashIcon;

	bool isActive;

	void Start () {
	
		callback = toggleButton;
	}

	/// <summary>
	/// activate, deactivate and resetButton only reset the icons and visibility. The level panel's
	/// delete setting is changed only by toggleButton.
	/// </summary>
	public void activate () {
		isActive = false;
		trashIcon.SetActive (true);
		closeIcon.SetActive (false);
		gameObject.SetActive (true);
	}

	public void deactivate () {
		isActive = false;
		trashIcon.SetActive (true);
		closeIcon.SetActive (false);
		gameObject.SetActive (false);
	}

	public void resetButton () {

		isActive = false;
		trashIcon.SetActive (true);
		closeIcon.SetActive (false);
	}

	public void toggleButton () {
	
		if (!isActive) {

			isActive = true;
			trashIcon.SetActive (false);
			closeIcon.SetActive (true);
			Main.levelPanel.setEnableDeleteLevel (true);
		} else {

			isActive = false;
			trashIcon.SetActive (true);
			closeIcon.SetActive (false);
			Main.levelPanel.setEnableDeleteLevel (false);
		}
	}

}
