/*
 * Shows one of two child arrows, found by name, above a touch point to show a direction, and hides
 * both on remove.
 */
using UnityEngine;

public class TouchArrows : MonoBehaviour 
{

	Transform left;
	Transform right;

	void Start () 
	{
		left = transform.Find("left");
		right = transform.Find("right");

		remove();
	}
	

	public void move(Vector3 touchPos, string direction)
	{

		// The arrows sit two units above the touch point; assigning a Vector2 puts the transform
		// at z 0.
		Vector2 pos = new Vector2(touchPos.x, touchPos.y + 2);

		// Any direction other than "forward" shows the left arrow.
		if(direction == "forward")
		{
			right.gameObject.SetActive(true);
			left.gameObject.SetActive(false);
		}
		else
		{
			right.gameObject.SetActive(false);
			left.gameObject.SetActive(true);
		}

		this.transform.position = pos;
	}


	public void remove()
	{
		right.gameObject.SetActive(false);
		left.gameObject.SetActive(false);
	}
}
