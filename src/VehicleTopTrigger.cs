/*
 * Trigger on a vehicle's top, used only for the active vehicle. Entering a vehiclePath collider
 * while moving down reports top contact, and leaving any vehiclePath reports exit, whatever the
 * direction.
 */
using UnityEngine;

public class VehicleTopTrigger : MonoBehaviour {

	public WheelVehicle wheelVehicle;

	void OnTriggerEnter2D(Collider2D coll){
        
		if (wheelVehicle == Main.touchManager.activeVehicle && coll.tag == "vehiclePath" && wheelVehicle.verticalDirection == VehicleBase.VerticalDirection.down) {
			wheelVehicle.setTopContact ();
		}
	}

	void OnTriggerExit2D(Collider2D coll){
		if (wheelVehicle == Main.touchManager.activeVehicle && coll.tag == "vehiclePath" ) {
			wheelVehicle.exitTopContact ();
		}
	}

}
