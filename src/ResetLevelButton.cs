/*
 * Resets a level in two presses: the first makes the faint icon fully opaque, and the second
 * resets the level. Presses are ignored while the level panel moves.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResetLevelButton : ButtonBase {

	public LevelButton levelButton;

	LevelPanel levelPanel;
	bool armed;


	void Awake ()
	{
		reset ();
	}

	// Use this for initialization
	void Start () {
		callback = toggle;
	}

	public void init (LevelPanel scope)
	{
		levelPanel = scope;
	}

	public void activate ()
	{
		armed = false;
		gameObject.SetActive (true);
	}

	public void deactivate ()
	{
		reset();
		gameObject.SetActive (false);
	}

	public void reset ()
	{
		armed = false;
		icon.GetComponent<Image> ().color = new Color32 (59, 23, 80, 20);
	}

	public void toggle ()
	{
		if (!levelPanel.isMoving) {
			if (!armed) {
				armed = true;
				icon.GetComponent<Image> ().color = new Color32 (59, 23, 80, 255);

			} else {
				// The button hides and disarms 0.05 s later rather than at once.
				LeanTween.delayedCall (gameObject, 0.05f, deactivate);
				levelButton.resetLevel ();

			}
		}
	}
}
