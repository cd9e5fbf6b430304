/*
 * Each onUp call opens the start page's level panel and marks the press finished, whatever
 * exitButton holds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class StartButton : MonoBehaviour {

	public StartPage startPage;
	public GameObject titleHolder;

	bool exitButton;
	bool mouseIsDown;
	bool finished = true;

	public void onUp ()
	{
		startPage.openLevelPanel ();
		finished = true;
	}

	void openLevelPanel ()
	{
		if (!exitButton) {	
			startPage.openLevelPanel ();
			finished = true;
		}
	}
}
