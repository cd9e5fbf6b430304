/*
 * Slides a button horizontally between its designed x position, read in Start, and the mirrored
 * position -x. It activates the button on the way in and deactivates it after sliding out.
 * isActice records the last requested direction at once, not when the slide ends.
 */
using UnityEngine;

public class DriveButton : MonoBehaviour {

	public RectTransform rectTransform;
	float defaultPos;

	[HideInInspector]
	public bool isActice=true;

	void Start () {
		defaultPos = rectTransform.anchoredPosition.x;
	}

	public void moveIn ()
	{
		// With defaultPos 120 the button jumps to x = -120 and slides back to 120 over 0.45 s; if
		// Start has not run, defaultPos is 0 and both ends coincide.
		rectTransform.anchoredPosition = new Vector3 (-defaultPos, rectTransform.anchoredPosition.y);
		gameObject.SetActive (true);

		LeanTween.cancel (gameObject);
		LeanTween.value (gameObject, rectTransform.anchoredPosition.x, defaultPos, 0.45f).setEase (LeanTweenType.easeOutCubic).setOnUpdate (moveToPosition);
		isActice = true;
	}

	public void moveOut ()
	{
		LeanTween.cancel (gameObject);
		LeanTween.value (gameObject, rectTransform.anchoredPosition.x, -defaultPos, 0.25f).setEase (LeanTweenType.easeOutCubic).setOnUpdate (moveToPosition).setOnComplete (() => {
			gameObject.SetActive (false);
		});
		isActice=false;
	}

	void moveToPosition (float xPos)
	{
		rectTransform.anchoredPosition = new Vector3 (xPos, rectTransform.anchoredPosition.y);
	}
}
