/*
 * Finds Sphere1 and spins it -90 degrees about the z axis, then after one second repeats a move
 * endlessly.
 */
using UnityEngine;

public class TestingRigidbodyCS : MonoBehaviour
{
	GameObject ball1;

	void Start () {
	
		ball1 = GameObject.Find("Sphere1");
		LeanTween.rotateAround(ball1, Vector3.forward, -90f, 1f);

		LeanTween.move(ball1, new Vector3(2,0,7), 1f).setDelay(1f).setRepeat(-1);
	
	}

	void Update () {
	
	}

}
