/*
 * Switches between direct children named active and inactive, which must exist or Start throws;
 * setActive picks the start state. toggleButton(true) shows the inactive child, and false shows
 * the active one.
 */
using UnityEngine;

public class ToggleButton : MonoBehaviour {

	GameObject active;
	GameObject inactive;

	public bool setActive=true;

	// Use this for initialization
	void Start () {
		active = transform.Find ("active").gameObject;
		inactive = transform.Find ("inactive").gameObject;
		active.SetActive (setActive);
		inactive.SetActive (!setActive);
	}

	public void toggleButton (bool activate)
	{
		if (activate) {
			active.SetActive (false);
			inactive.SetActive (true);
		} else {
			active.SetActive (true);
			inactive.SetActive (false);
		}
	}
}
