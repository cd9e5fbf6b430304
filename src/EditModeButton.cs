/*
 * Opens the editor on a completed press and slides vertically between its designed y position and
 * the mirror -y. The y value is captured in Awake, so moveIn works even before Start runs; Start
 * then sets the callback and the Game state.
 */
using UnityEngine;

public class EditModeButton : ButtonBase {

	public RectTransform rectTransform;
	float defaultPos;

	public ToolPanel toolPanel;
	public GameObject openEdit;

	State state;

	enum State{
		Game
	}

	void Awake ()
	{
		defaultPos = rectTransform.anchoredPosition.y;
	}

	// Use this for initialization
	void Start () {
		callback = setButtonEvent;
		state = State.Game;
	}

	public void openEditor ()
	{
		toolPanel.togglePanel (true);
		UI.setState (UI.State.editor);
	}
		
	public void hideButton(){
		gameObject.SetActive (false);
	}
	public void showButton(){
		gameObject.SetActive (true);
	}

	/// <summary>
	/// Only the Game state has an action; any other state leaves the press without effect.
	/// </summary>
	public void setButtonEvent ()
	{
		switch (state) {
			case State.Game:
				openEditor ();
				break;
			default:
				break;
		}
	}	

	public void moveIn ()
	{
		rectTransform.anchoredPosition = new Vector3 (rectTransform.anchoredPosition.x, -defaultPos);
		gameObject.SetActive (true);

		// Cancelling drops an unfinished moveOut, whose completion would otherwise deactivate the
		// button after it came back in.
		LeanTween.cancel (gameObject);
		LeanTween.value (gameObject, rectTransform.anchoredPosition.y, defaultPos, 0.45f).setEase (LeanTweenType.easeOutCubic).setOnUpdate (moveToPosition);
	}

	public void moveOut ()
	{
		LeanTween.cancel (gameObject);
		LeanTween.value (gameObject, rectTransform.anchoredPosition.y, -defaultPos, 0.25f).setEase (LeanTweenType.easeOutCubic).setOnUpdate (moveToPosition).setOnComplete (() => {
			gameObject.SetActive (false);
		});
	}

	void moveToPosition (float yPos)
	{
		rectTransform.anchoredPosition = new Vector3 (rectTransform.anchoredPosition.x, yPos);
	}
}
