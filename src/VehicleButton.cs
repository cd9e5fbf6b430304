/*
 * MonoBehaviour that holds a WheelVehicle reference and a click handler with no body.
 */
using UnityEngine;
using UnityEngine.UI;

public class VehicleButton : MonoBehaviour {

	public WheelVehicle scope;
	Transform activate;
	Transform deactivate;
	bool isActive;

	// Use this for initialization
	void Start () {
	
	}

	public void onButtonClick(){
	}
}
