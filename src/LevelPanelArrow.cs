/*
 * Steps the level panel left or right from an arrow driven by public onDown, onExit and onUp
 * calls. It keeps the same press cycle as ButtonBase. A press grows the arrow to 1.3 and an exit
 * cancels it; a release shrinks it back over 0.1 s and then jumps in the moveRight direction.
 * isActive gates the release: showItem sets it, and hideItem and fadeOutArrow clear it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelPanelArrow : MonoBehaviour {

	public LevelPanel levelPanel;
	public bool moveRight;
	public Image image;

	private bool isActive;

	bool exitButton;
	bool mouseIsDown;
	bool finished = true;

	public void onDown ()
	{
		if (!mouseIsDown && finished) {
			LeanTween.cancel (gameObject);
			LeanTween.scale (gameObject, new Vector3 (1.3f, 1.3f, 1.3f), 0.25f).setEase (LeanTweenType.easeOutCirc);
			exitButton = false;
			mouseIsDown = true;
			finished = false;

			SoundFX.playSound ("pointerDown");
		}
	}

	public void onExit ()
	{
		if (mouseIsDown) {
			LeanTween.cancel (gameObject);
			LeanTween.scale (gameObject, new Vector3 (1f, 1f, 1f), 0.1f).setEase (LeanTweenType.easeOutCirc);
			exitButton = true;
			mouseIsDown = false;
			finished = true;
			SoundFX.playSound ("pointerUp");
		}
	}

	public void onUp ()
	{
		// A release while inactive leaves mouseIsDown true and finished false, so later presses
		// are ignored until onExit clears them.
		if (mouseIsDown && isActive) {
			mouseIsDown = false;
			LeanTween.cancel (gameObject);
			LeanTween.scale (gameObject, new Vector3 (1f, 1f, 1f), 0.1f).setEase (LeanTweenType.easeOutCirc).setOnComplete (jumpToDirection);
		}
	}

	private void jumpToDirection ()
	{
		if (!exitButton) {
			finished = true;
			if (moveRight) {
				levelPanel.jumpToDirection ("right");
			} else {
				levelPanel.jumpToDirection ("left");
			}
		}
	}

	public void showItem ()
	{
		isActive = true;
		gameObject.transform.localScale = new Vector3 (0f, 0f, 0f);
		gameObject.SetActive (true);
		LeanTween.cancel (gameObject);
		LeanTween.scale (gameObject, new Vector3 (1f, 1f, 1f), 0.25f).setEase (LeanTweenType.easeOutCirc);
	}
		
	public void hideItem ()
	{
		isActive = false;
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Unlike hideItem, this shrinks the arrow to zero scale but keeps the object active; showItem
	/// restarts from scale 0 in either case.
	/// </summary>
	public void fadeOutArrow ()
	{
		if (isActive) {
			isActive = false;
			gameObject.SetActive (true);
			LeanTween.cancel (gameObject);
			LeanTween.scale (gameObject, new Vector3 (0f, 0f, 0f), 0.1f).setEase (LeanTweenType.easeOutCirc);
		}
	}
	
}
