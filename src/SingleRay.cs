/*
 * Casts a ray from this object's position along direction and reports whether it hits any
 * ColliderItem other than the given parent collider.
 */
using UnityEngine;

/// <summary>
/// this script handles collider checks for single rays
/// </summary>
public class SingleRay : MonoBehaviour {

	public Vector2 direction;
	public ColliderItem colliderItem;
	

	public bool setRay(Collider2D parentCollider) {
		
		Ray2D ray = new Ray2D(new Vector2(this.transform.position.x, this.transform.position.y), direction);

		RaycastHit2D[] hits = Physics2D.RaycastAll(ray.origin, ray.direction);
		foreach (RaycastHit2D hit in hits) {
			// Hits on the passed collider are skipped, so only other colliders can count.
			if (hit.collider != parentCollider) {

				ColliderItem _colliderItem = hit.collider.transform.GetComponent<ColliderItem>();
				if(_colliderItem) {
					
					return true;
				}
			}
		}

		return false;
	}
}
