/*
 * Switches between two modes of the level panel. Pressing and releasing tween the outline and face
 * scales and play sounds. When the face's release tween finishes, toggle flips the mode, swaps the
 * label, sets Main.openDemoMode and reopens the level panel. Awake records the anchored Y as the
 * shown position and parks the button below it, and fadeIn and reset tween between those two
 * positions.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ToggleDemoModeButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

	public Text label;
	public GameObject outline;
	public GameObject face;
	public GameObject icon;
	
	public RectTransform rectTrans;


	string openModeLabel = "Freigespielte Version aktivieren";
	string gamePlayModeLabel = "Original Version aktivieren";

	bool openMode;

	public StartPage startPage;

	public float yPos;

	void Awake () {

		label.text = openModeLabel;
		yPos = rectTrans.anchoredPosition.y;
		// Parks the button at the negated shown Y less 20. For example, a yPos of 40 parks it at
		// -60.
		move(-(yPos + 20));
	}
	
	public void OnPointerDown (PointerEventData eventData) {
		
		killTweens ();

		LeanTween.scale ( outline, new Vector3 (1.15f,1.15f,1.15f), 0.3f ).setEase (LeanTweenType.easeOutQuart).setDelay (0.05f);
		LeanTween.scale ( face, new Vector3 (1.12f, 1.12f, 1.12f), 0.05f ).setEase (LeanTweenType.easeOutCirc);

		SoundFX.playSound ("gui _buttoDown");
	}
	
	/// <summary>
	/// toggle runs from the face tween's completion, so a new press before it ends cancels that
	/// tween and the pending toggle with it.
	/// </summary>
	public void OnPointerUp (PointerEventData eventData) {

		killTweens ();

		LeanTween.scale ( outline, new Vector3 (1f,1f,1f), 0.2f ).setEase (LeanTweenType.easeOutCirc);
		
		LeanTween.scale ( face, new Vector3 (1f, 1f, 1f), 0.2f ).setEase (LeanTweenType.easeOutCirc).setOnComplete ( toggle );

		SoundFX.playSound ("gui _buttonUp");
	}

	/// <summary>
	/// Only the outline is checked for existence. The face and icon tweens are cancelled in every
	/// case.
	/// </summary>
	void killTweens () {
		if (outline) {
			LeanTween.cancel (outline);
		}
			LeanTween.cancel (face);
			LeanTween.cancel (icon);
	}

	public void toggle () {
		
		if (!openMode) {
			
			openMode = true;
			label.text = gamePlayModeLabel; 
			Main.openDemoMode = true;

		} else {

			openMode = false;
			label.text = openModeLabel;
			Main.openDemoMode = false;
		}

		startPage.openLevelPanel ();

	}

	public void hideButton () {

		gameObject.SetActive (false);
	}
	public void resetButton () {

		gameObject.SetActive (true);
	}
	public void fadeIn () {

		LeanTween.cancel (gameObject);

		// After a 0.35 s delay, slides from the current Y to the shown Y, with move applying each
		// value.
		LeanTween.value (gameObject, rectTrans.anchoredPosition.y , yPos, 0.35f).setEase (LeanTweenType.easeOutCubic).setOnUpdate (move).setDelay (0.35f);

	}

	public void reset () {

		LeanTween.cancel (gameObject);
		LeanTween.value (gameObject, rectTrans.anchoredPosition.y , -(yPos + 20), 0.2f).setEase (LeanTweenType.easeOutCubic).setOnUpdate (move);
	}

	public void move (float val) {
		rectTrans.anchoredPosition = new Vector2 (rectTrans.anchoredPosition.x, val);
	}
}
