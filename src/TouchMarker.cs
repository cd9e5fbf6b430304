/*
 * Shows a marker at the mouse position that shrinks to zero scale over 0.25 s; it starts hidden.
 * setMarker ignores its coords argument.
 */
using UnityEngine;

public class TouchMarker : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{

		transform.gameObject.SetActive (false);
	}

	public void setMarker (Vector3 coords)
	{
		Vector3 pos = Input.mousePosition;
		pos.z = Camera.main.transform.position.z * -1;
		transform.position = Camera.main.ScreenToWorldPoint (pos);
		transform.gameObject.SetActive (true);

		Vector2 scale = new Vector2 (1, 1);

		transform.localScale = scale;
		iTween.ScaleTo (transform.gameObject, iTween.Hash ("x", 0, "y", 0, "easeType", "easeOutQuad", "time", 0.25f));

	}
}
