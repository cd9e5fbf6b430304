/*
 * Deletes a level in two presses. The first makes the faint icon (alpha 20) fully opaque and marks
 * the level button deletable; the second deletes the level and hides this button. Presses are
 * ignored while the level panel moves, and init must run before the first press.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelDeleteButton : ButtonBase {

	public LevelButton levelButton;

	LevelPanel levelPanel;
	bool deleteItem;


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
		deleteItem = false;
		gameObject.SetActive (true);
	}

	public void deactivate ()
	{
		reset();
		gameObject.SetActive (false);
	}

	public void reset ()
	{
		deleteItem = false;
		icon.GetComponent<Image> ().color = new Color32 (59, 23, 80, 20);
	}

	public void toggle ()
	{
		if (!levelPanel.isMoving) {
			if (!deleteItem) {
				deleteItem = true;
				icon.GetComponent<Image> ().color = new Color32 (59, 23, 80, 255);
				levelButton.setAsDeletable ();
			} else {
				levelButton.deleteLevel ();
				deactivate ();
			}
		}
	}
}
