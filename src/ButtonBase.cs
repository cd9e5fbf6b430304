/*
 * Gives UI buttons a press animation and a delayed click callback, driven by Unity's pointer
 * events. OnPointerDown pops the face, outline and icon, stops camera dragging and marks the touch
 * as a UI touch. OnPointerUp scales them back, and when the icon tween ends, setCallBack runs
 * callback; OnPointerExit during a press cancels it instead. The three private flags form one
 * press cycle: a new press needs mouseIsDown false and finished true, and finished only becomes
 * true again in setCallBack or OnPointerExit.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonBase : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler {

	public delegate void onUpEvent ();

	public bool openUIPanel;
	public onUpEvent callback;
	public GameObject outline;
	public GameObject face;
	public GameObject icon;
	public bool enableCameraDrag;
	public bool supportExitEvent = true;
	public bool enable=true;

	bool exitButton;
	bool mouseIsDown;
	/// <summary>
	/// Stays false from a press until the release tween completes (0.2 s) or the pointer exits, so
	/// taps inside that window are ignored.
	/// </summary>
	bool finished = true;

	public virtual void OnPointerDown (PointerEventData eventData) {
		if (!mouseIsDown && finished) {
			if (openUIPanel) {
				Main.touchManager.setOpenUIPanel (true);
			}

			// Cancelling first stops an unfinished release tween from fighting the new scale and
			// from firing its callback.
			killTweens ();
			if (outline) {
				// The outline waits 0.05 s, until the face's 0.05 s pop is done, then grows to
				// 1.18 over 0.3 s.
				LeanTween.scale (outline, new Vector3 (1.18f, 1.18f, 1.18f), 0.3f).setEase (LeanTweenType.easeOutQuart).setDelay (0.05f);
				LeanTween.scale (face, new Vector3 (1.15f, 1.15f, 1.15f), 0.05f).setEase (LeanTweenType.easeOutCirc);
			} else {
				LeanTween.scale (face, new Vector3 (1.1f, 1.1f, 1.1f), 0.05f).setEase (LeanTweenType.easeOutCirc);
			}

			LeanTween.scale (icon, new Vector3 (0.7f, 0.7f, 0.7f), 0.05f).setEase (LeanTweenType.easeOutCirc);
			exitButton = false;
			mouseIsDown = true;
			finished = false;
			CameraDrag.setEnable (false);
			TouchManager.touchUIElement =true;

			SoundFX.playSound ("gui _buttoDown");
		}
	}

	public virtual void OnPointerExit (PointerEventData eventData) {
		if (supportExitEvent && mouseIsDown) {
			Main.touchManager.setOpenUIPanel (false);

			killTweens ();
			if (outline) {
				LeanTween.scale (outline, new Vector3 (1f, 1f, 1f), 0.2f).setEase (LeanTweenType.easeOutCirc);
			}

			LeanTween.scale (face, new Vector3 (1f, 1f, 1f), 0.2f).setEase (LeanTweenType.easeOutCirc);
			LeanTween.scale (icon, new Vector3 (1f, 1f, 1f), 0.2f).setEase (LeanTweenType.easeOutCirc);
			exitButton = true;
			mouseIsDown = false;
			finished = true;

			if(enableCameraDrag){
				CameraDrag.setEnable (true);
			}
			SoundFX.playSound ("gui _buttonUp");
		}
	}

	public virtual void OnPointerUp (PointerEventData eventData) {
		if (mouseIsDown) {		
			killTweens ();
			if (outline) {
				LeanTween.scale (outline, new Vector3 (1f, 1f, 1f), 0.2f).setEase (LeanTweenType.easeOutCirc);
			}
			LeanTween.scale (face, new Vector3 (1f, 1f, 1f), 0.2f).setEase (LeanTweenType.easeOutCirc);
			// Only the icon tween carries the completion hook, so callback fires once, 0.2 s after
			// release; subclasses must have set callback by then.
			LeanTween.scale (icon, new Vector3 (1f, 1f, 1f), 0.2f).setEase (LeanTweenType.easeOutCirc).setOnComplete (setCallBack);
			mouseIsDown = false;

			if(enableCameraDrag){
				CameraDrag.setEnable (true);
			}

			SoundFX.playSound ("gui _buttonUp");
		}
	}

	void killTweens ()
	{
		if (outline) {
			LeanTween.cancel (outline);
		}
		LeanTween.cancel (face);
		LeanTween.cancel (icon);
	}

	public void setCallBack ()
	{
		if (!exitButton) {	
			finished = true;
			callback ();
		}
	}

	public void setEnable (bool isEnable)
	{
		enable = isEnable;
	}
}
