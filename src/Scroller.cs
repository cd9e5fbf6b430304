/*
 * Slides the object upward from its start position at scrollSpeed, jumping back every tileSizeZ
 * units.
 */
using UnityEngine;

public class Scroller : MonoBehaviour 
{
	private Vector3 startPosition;
	public float scrollSpeed;
	public float tileSizeZ = 1f;
	
	void Start ()
	{
		startPosition = transform.position;
	}
	
	void Update ()
	{
		float newPosition = Mathf.Repeat (Time.time * scrollSpeed, tileSizeZ);
		transform.position = startPosition + Vector3.up * newPosition;
	}
}
