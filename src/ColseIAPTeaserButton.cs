using UnityEngine;

public class ColseIAPTeaserButton : ButtonBase {

	static onUpEvent dx;

	// Use this for initialization
	void Start () {
		// Releasing this button closes the IAP teaser through the static UI call.
		callback = UI.closeIAPTeaser;
	}
}
