/*
 * Flies a gift button in with an overshooting 0.3 s ease, from x = 257 at 0.3 scale to its
 * laid-out x at full size. A completed press only logs a message.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftButton : ButtonBase {

	RectTransform rectTrans;
	Vector2 endPosition;

	void Awake ()
	{
		callback = openGift;

		rectTrans = GetComponent<RectTransform> ();
		gameObject.SetActive (false);
	}

	void setToStartPosition ()
	{
		// Call this only while the button is at its layout spot: a repeat call stores wherever the
		// button now sits as the target. move also forces y to 0.
		endPosition = rectTrans.anchoredPosition;
		move (257);
		scale (0.3f);
		gameObject.SetActive (false);
	}

	public void moveStartIn ()
	{
		setToStartPosition();
		moveIn ();
	}

	public void moveIn ()
	{
		LeanTween.value (gameObject, move, rectTrans.anchoredPosition.x, endPosition.x, 0.3f).setEase (LeanTweenType.easeOutBack);
		LeanTween.value (gameObject, scale, transform.localScale.x, 1f, 0.3f).setEase (LeanTweenType.easeOutBack);
		gameObject.SetActive (true);
	}

	void move (float val)
	{
		rectTrans.anchoredPosition = new Vector2 (val, 0);
	}

	void scale (float val)
	{
		transform.localScale = new Vector3 (val, val, val);
	}

	void openGift ()
	{
		print ("OpenGift");
	}
}
