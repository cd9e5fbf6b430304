/*
 * Toggles colliders as a vehicle crosses this trigger, comparing the vehicle's bottom with
 * baseline. A top switch enables targets when the vehicle is above, a bottom switch disables
 * targets and toggleCollider when it is below, and leaving re-enables targets. The trigger starts
 * disabled until setCollider turns it on.
 */
using UnityEngine;
using System.Collections.Generic;

public class ColliderSwitch_back : MonoBehaviour {
	public bool switchOn, switchOff;
	public Transform baseline;
	public List<Collider2D> targetColliderList;
	public List<Collider2D> toggleCollider;
	public ColliderItem colliderItem;
	public Collider2D coll;
	public bool top;
	public bool bottom;

	/// <summary>
	/// Latches: enter fires once until an exit, and exit fires once until the next enter or
	/// activateComponent.
	/// </summary>
	private bool enter;
	private bool exit;

	public bool enableExitEvent = true;

	void Awake () {
		coll = transform.GetComponent<Collider2D>();
		coll.enabled = false;
	}

	void onEnter(VehicleBase vehicle) {
		if(top) {
			// Equal heights count as above.
			if(vehicle.bottom.transform.position.y >= baseline.transform.position.y) {
				print (vehicle.bottom.transform.position.y + " ////// " + baseline.transform.position.y);

				enter = true;
				exit = false;
				toggleAllCollider(true, false);
			}
		}

		if(bottom) {
			if(vehicle.bottom.transform.position.y < baseline.transform.position.y) {
				enter = true;
				exit = false;
				toggleAllCollider(false, false);
			}
		}
	}

	void onExit (VehicleBase vehicle) {
		enter = false;
		exit = true;

		if(enableExitEvent) {
			toggleAllCollider(true, true);
		}
	}

	/// <summary>
	/// toggleCollider is changed only when disabling on enter; exits never re-enable it.
	/// </summary>
	void toggleAllCollider (bool enable, bool onExit) {
		foreach(Collider2D col in targetColliderList) {
			col.enabled = (enable);
		}

		if(!onExit && !enable) {
			foreach(Collider2D col in toggleCollider) {
				col.enabled = (enable);
			}
		}
	}

	public void setCollider (bool enable) {
		coll.enabled = enable;
	}

	public void activateComponent() {
		enter = false;
		exit = false;
	}

	void OnTriggerEnter2D (Collider2D coll) {
		if(!enter) {
			VehicleBase vehicle = coll.transform.GetComponent<VehicleBase>();
			if(vehicle) {
				onEnter(vehicle);	
			}
		}
	}

	void OnTriggerStay2D (Collider2D coll) {
		if(!enter) {
			VehicleBase vehicle = coll.transform.GetComponent<VehicleBase>();
			if(vehicle) {
				onEnter(vehicle);
			}
		}
	}

	void OnTriggerExit2D (Collider2D coll) {
		if(!exit) {		
			VehicleBase vehicle = coll.transform.GetComponent<VehicleBase>();
			if(vehicle) {			
				onExit(vehicle);
			}
		}
	}
}
