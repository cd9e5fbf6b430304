/*
 * Shows the scene overview for as long as the button is held. A press turns the overview on, plays
 * the press animation and marks the touch as a UI touch; the release turns it off and scales
 * everything back. Unlike ButtonBase there are no press flags, so every down and up acts. With no
 * exit handler, the overview stays on while the pointer is dragged off, until release.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class OverviewButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

	public Camera overviewCamera;

	public CarPointer carPointer;
	public Grid grid;

	public GameObject outline;
	public GameObject face;
	public GameObject icon;

	public void OnPointerDown (PointerEventData eventData)
	{
		UI.setSceneOverview (true);
		killTweens ();

		if (outline) {
			LeanTween.scale (outline, new Vector3 (1.18f, 1.18f, 1.18f), 0.3f).setEase (LeanTweenType.easeOutQuart).setDelay (0.05f);
			LeanTween.scale (face, new Vector3 (1.15f, 1.15f, 1.15f), 0.05f).setEase (LeanTweenType.easeOutCirc);
		} else {
			LeanTween.scale (face, new Vector3 (1.1f, 1.1f, 1.1f), 0.05f).setEase (LeanTweenType.easeOutCirc);
		}

		LeanTween.scale (icon, new Vector3 (0.7f, 0.7f, 0.7f), 0.05f).setEase (LeanTweenType.easeOutCirc);

		SoundFX.playSound ("gui _buttoDown");

		TouchManager.touchUIElement = true;
	}
	void resetButton ()
	{
		UI.setSceneOverview (false);
		killTweens ();
		if (outline) {
			LeanTween.scale (outline, new Vector3 (1f, 1f, 1f), 0.2f).setEase (LeanTweenType.easeOutCirc);
		}

		LeanTween.scale (face, new Vector3 (1f, 1f, 1f), 0.2f).setEase (LeanTweenType.easeOutCirc);
		LeanTween.scale (icon, new Vector3 (1f, 1f, 1f), 0.2f).setEase (LeanTweenType.easeOutCirc);
		SoundFX.playSound ("gui _buttonUp");
	}

	public void OnPointerUp (PointerEventData eventData)
	{
		resetButton ();
	}

	void killTweens ()
	{
		if (outline) {
			LeanTween.cancel (outline);
		}
		LeanTween.cancel (face);
		LeanTween.cancel (icon);
	}
}
