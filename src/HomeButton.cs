using UnityEngine;

public class HomeButton : ButtonBase {

	public Main main;
	public GameObject home;

	// Use this for initialization
	void Start () {
		// Releasing runs the same handler as main's back-button event.
		callback = main.setBackButtonEvent;
	}
}
