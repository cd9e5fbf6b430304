/*
 * Returns from the editor to the level view: a completed press closes the tool panel, sets the UI
 * level state and slides the button out. Awake reads the designed y position and parks the button
 * at -y. It stays off its place until moveIn slides it back over 0.45 s.
 */
using UnityEngine;

public class EditorBackButton : ButtonBase {

	public RectTransform rectTransform;
	float defaultPos;

	public ToolPanel toolPanel;

	void Awake ()
	{
		defaultPos = rectTransform.anchoredPosition.y;
		setToTop ();
	}
	// Use this for initialization
	void Start () {
		callback = onCLick;
	}

	public void setToTop ()
	{
		rectTransform.anchoredPosition = new Vector3 (rectTransform.anchoredPosition.x, -defaultPos);
	}

	public void onCLick ()
	{
		toolPanel.togglePanel (false);
		UI.setState (UI.State.level);
		moveOut ();
	}

	public void moveIn ()
	{
		rectTransform.anchoredPosition = new Vector3 (rectTransform.anchoredPosition.x, -defaultPos);
		gameObject.SetActive (true);

		LeanTween.cancel (gameObject);
		LeanTween.value (gameObject, rectTransform.anchoredPosition.y, defaultPos, 0.45f).setEase (LeanTweenType.easeOutCubic).setOnUpdate (moveToPosition);
	}

	public void moveOut ()
	{
		LeanTween.cancel (gameObject);
		LeanTween.value (gameObject, rectTransform.anchoredPosition.y, -defaultPos, 0.45f).setEase (LeanTweenType.easeOutCubic).setOnUpdate (moveToPosition).setOnComplete (() => {
			gameObject.SetActive (false);
		});
	}

	void moveToPosition (float yPos)
	{
		rectTransform.anchoredPosition = new Vector3 (rectTransform.anchoredPosition.x, yPos);
	}
}
