/*
 * Zooms the camera for as long as the button is held. A press disables camera dragging, tweens the
 * parts larger and starts setZoom. setZoom calls the camera controller's zoom and schedules itself
 * again with zero delay, so zooming repeats while held. Lifting the pointer or sliding off ends
 * the hold once, guarded by pressed. onEnd cancels the tweens owned by the button, which breaks
 * the setZoom loop. It then restores the scales, and after that the camera controller's stopZoom
 * runs.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ZoomButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler {
	
	public ToolPanel toolPanel;
	public GameObject outline;
	public GameObject face;
	public GameObject icon;

	/// <summary>
	/// Passed to the camera controller's zoom on each repeat to pick the direction.
	/// </summary>
	public bool zoomOut;
	bool pressed;

	void Start () {
		
	}
	
	public void OnPointerDown (PointerEventData eventData) {
		
		cancelTweens ();
		CameraDrag.setEnable (false);

		LeanTween.scale ( outline, new Vector3 (1.18f, 1.18f, 1.18f), 0.3f ).setEase (LeanTweenType.easeOutQuart).setDelay (0.05f);
		LeanTween.scale ( face, new Vector3 (1.15f,1.15f,1.15f), 0.05f ).setEase (LeanTweenType.easeOutCirc);
		LeanTween.scale ( icon, new Vector3 (0.7f,0.7f,0.7f), 0.05f ).setEase (LeanTweenType.easeOutCirc);
		
		// Tied to this object so that cancelling its tweens in onEnd stops the loop.
		LeanTween.delayedCall ( gameObject, 0f, setZoom );
		SoundFX.playSound ("gui _buttoDown");
		pressed = true;

		// Set here and not cleared anywhere in this class.
		TouchManager.touchUIElement = true;
		
	}
	
	/// <summary>
	/// Sliding off the button ends the hold the same way lifting does; with no hold it does nothing.
	/// </summary>
	public void OnPointerExit (PointerEventData eventData) {
		if (!pressed) return;
		onEnd ();
		Main.cameraController.stopZoom ();
	}

	public void OnPointerUp (PointerEventData eventData) {
		if (!pressed) return;	// the finger already slid off
		onEnd ();
		Main.cameraController.stopZoom ();
	}

	void cancelTweens () {
		LeanTween.cancel (outline);
		LeanTween.cancel (face);
		LeanTween.cancel (icon);
	}

	void onEnd () {
		pressed = false;
		LeanTween.cancel (gameObject);
		
		cancelTweens ();
		
		LeanTween.scale ( outline, new Vector3 (1f,1f,1f), 0.2f ).setEase (LeanTweenType.easeOutCirc);
		LeanTween.scale ( face, new Vector3 (1f, 1f, 1f), 0.2f ).setEase (LeanTweenType.easeOutCirc);
		LeanTween.scale ( icon, new Vector3 (1f, 1f, 1f), 0.2f ).setEase (LeanTweenType.easeOutCirc);

		// Drag comes back only when tools are enabled and at most one touch is down, so it is not
		// re-enabled during a two-finger touch.
		if (TouchManager.toolEnable && Input.touchCount <= 1) {
			CameraDrag.setEnable (true);
		}
		
		SoundFX.playSound ("gui _buttonUp");
	}

	public void setZoom () {
		Main.cameraController.zoom (zoomOut);
		LeanTween.delayedCall ( gameObject, 0f, setZoom );
	}
	
}
