using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class StartButton : MonoBehaviour, IPointerUpHandler {

	public StartPage startPage;
	public GameObject titleHolder;

	bool exitButton;
	bool mouseIsDown;
	bool finished = true;

	/// <summary>
	/// Opens the level panel on every release; the exit flag is not checked here.
	/// </summary>
	public void onUp ()
	{
		startPage.openLevelPanel ();
		finished = true;
	}

	// The release reaches onUp through the event system.
	public void OnPointerUp (PointerEventData eventData) { onUp (); }

	void openLevelPanel ()
	{
		if (!exitButton) {	
			startPage.openLevelPanel ();
			finished = true;
		}
	}
}
