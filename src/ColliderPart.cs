/*
 * Links a collider part to its ColliderItem and a baseline transform.
 */
using UnityEngine;

public class ColliderPart : MonoBehaviour {
	public ColliderItem colliderItem;
	public Transform baseline;
}
