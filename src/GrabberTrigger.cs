/*
 * Hands a vehicle to the Grabber when it enters while catching is enabled, but only if it is the
 * touch manager's active vehicle and not already in the grabber effect state, and only while no
 * tool or vehicle touch is in progress.
 */
using UnityEngine;
public class GrabberTrigger : MonoBehaviour
{
    public Grabber grabber;
    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (!TouchManager.toolEnable && !TouchManager.touchVehicle)
        {
            VehicleTrigger vehicleTrigger = coll.transform.GetComponent<VehicleTrigger>();
            if (vehicleTrigger && grabber.enable)
            {
                WheelVehicle vehicle = vehicleTrigger.wheelVehicle;
                if (vehicle == Main.touchManager.activeVehicle && vehicle.fxState != VehicleBase.FXState.grabber)
                {
                    grabber.captureVehicle(vehicleTrigger.wheelVehicle);
                }

            }
        }
    }
}
