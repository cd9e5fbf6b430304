using UnityEngine;

/// <summary>
/// this script handles collider checks in all 4 directions
/// </summary>
public class RayBox : MonoBehaviour {
	
	public SingleRay center;

	public SingleRay top;
	public SingleRay bottom;
	public SingleRay left;
	public SingleRay right;

	void Awake () {
		// Overrides any inspector value for center with the child named "center".
		this.center = this.transform.Find("center").GetComponent<SingleRay>();
	}

	/// <summary>
	/// The result depends only on the center ray.
	/// </summary>
	public bool setRay(Collider2D parentCollider) {
		bool collided = this.center.setRay(parentCollider);
		if(collided) {
			return true;
		}

		return false;
	}
}
