/*
 * Turns colliders and effectors under the owning item off when an active vehicle enters or stays
 * in this trigger (off mode), and back on when it leaves (on mode). Protected colliders and
 * mission items are left untouched.
 */
using UnityEngine;
using System.Collections.Generic;

public class ColliderSwitch : MonoBehaviour {
	public ColliderItem colliderItem;
	public List<Collider2D> protectedCollider;
	private List<Collider2D> protectedTrigger;
	public List<SpriteLayerToggle> spriteLayerToggle;

	/// <summary>
	/// off disables on enter or stay, on re-enables on exit; both may be set.
	/// </summary>
	public bool on, off;
	/// <summary>
	/// Latch for off mode: cleared after one deactivation and set again on exit or by
	/// activateComponent.
	/// </summary>
	private bool enable = true;

	/// <summary>
	/// An empty inspector list is replaced, and every sibling's collider, this switch's own
	/// included, becomes protected, so toggling never touches them.
	/// </summary>
	void Start () {
		if(protectedCollider.Count <= 0) {
			protectedCollider = new List<Collider2D>();
		}

		foreach(Transform sibling in transform.parent) {
			Collider2D col = sibling.GetComponent<Collider2D>();
			if(col && !protectedCollider.Contains(col)) {
				protectedCollider.Add(col);
			}
		}
	}

	public void setCollider(bool enable) {
		transform.GetComponent<Collider2D>().enabled = enable;
	}

	public void activateComponent() {
		enable = true;
	}

	/// <summary>
	/// A child with a MissionItem is skipped along with its whole subtree; the sprite layer toggles
	/// are reapplied at every recursion level.
	/// </summary>
	private void activateCollider(Transform parentTransform) {
		foreach(SpriteLayerToggle sprToggle in spriteLayerToggle) {
			sprToggle.setToActiveLayer();
		}

		foreach(Transform child in parentTransform) {
			MissionItem missionItem = child.GetComponent<MissionItem>();
			if(!missionItem) {
				Collider2D collider = child.GetComponent<Collider2D>();
				if(collider && !protectedCollider.Contains(collider)) {
					collider.enabled = true;
				}
				Effector2D effector = child.GetComponent<Effector2D>();
				if(effector) {
					effector.enabled = true;
				}

				activateCollider(child);
			}
		}
	}

	private void deactivateCollider(Transform parentTransform) {
		foreach(SpriteLayerToggle sprToggle in spriteLayerToggle) {
			sprToggle.setToInactiveLayer();
		}

		foreach(Transform child in parentTransform) {
			MissionItem missionItem = child.GetComponent<MissionItem>();
			if(!missionItem) {
				Collider2D collider = child.GetComponent<Collider2D>();
				if(collider && !protectedCollider.Contains(collider)) {
					collider.enabled = false;
				}
				Effector2D effector = child.GetComponent<Effector2D>();
				if(effector) {
					effector.enabled = false;
				}

				deactivateCollider(child);
			}
		}
	}

	private void OnTriggerEnter2D(Collider2D coll) {
		if(off && enable) {
			VehicleBase vehicle = coll.transform.GetComponent<VehicleBase>();
			if(vehicle && vehicle.active) {
				enable = false;
				deactivateCollider(colliderItem.transform);
			}
		}
	}

	private void OnTriggerStay2D(Collider2D coll) {
		if(off && enable) {
			VehicleBase vehicle = coll.transform.GetComponent<VehicleBase>();
			if(vehicle && vehicle.active) {
				enable = false;
				deactivateCollider(colliderItem.transform);
			}
		}
	}

	private void OnTriggerExit2D(Collider2D coll) {
		if(off && !enable) {
			enable = true;
		}

		if(on) {
			VehicleBase vehicle = coll.transform.GetComponent<VehicleBase>();
			if(vehicle && vehicle.active) {
				activateCollider(colliderItem.transform);
			}
		}
	}
}
