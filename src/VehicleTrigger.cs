/*
 * Component that only holds a reference to its WheelVehicle.
 */
using UnityEngine;

public class VehicleTrigger : MonoBehaviour {

	public WheelVehicle wheelVehicle;
}
