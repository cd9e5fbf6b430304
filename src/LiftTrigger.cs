/// <summary>
/// Hands an active vehicle to its lift once the vehicle's trigger comes within 1 unit of this
/// object's x in its driving direction. This is checked every frame the vehicle stays inside, and
/// nothing happens while a tool is in use or a vehicle is being touched. Clearing enable on
/// hand-off makes lift.move run once per pass. It is set again when an active vehicle leaves, which
/// also calls the lift's exit handler.
/// </summary>
public class LiftTrigger : UnityEngine.MonoBehaviour {
    public Lift lift;
    public bool enable = true;
    private void OnTriggerStay2D(UnityEngine.Collider2D coll) {
        if (enable && !TouchManager.toolEnable && !TouchManager.touchVehicle) {
            VehicleTrigger vehicleTrigger = coll.transform.GetComponent<VehicleTrigger>();
            if (vehicleTrigger && vehicleTrigger.wheelVehicle.active) {
                WheelVehicle wheelVehicle = vehicleTrigger.wheelVehicle;
                // Only vehicles in the none or water effect state are lifted.
                if (wheelVehicle.fxState == VehicleBase.FXState.none || wheelVehicle.fxState == VehicleBase.FXState.water) {
                    if (wheelVehicle.direction == "right" && vehicleTrigger.transform.position.x >= base.transform.position.x - 1f || wheelVehicle.direction == "left" && vehicleTrigger.transform.position.x <= base.transform.position.x + 1f) {
                        enable = false;
                        lift.move(wheelVehicle);
                    }
                }
            }
        }
    }

    private void OnTriggerExit2D(UnityEngine.Collider2D coll) {
        if (!TouchManager.toolEnable && !TouchManager.touchVehicle) {
            VehicleTrigger vehicleTrigger = coll.transform.GetComponent<VehicleTrigger>();
            if (vehicleTrigger && vehicleTrigger.wheelVehicle.active) {
                enable = true;
                lift.setExitState();
            }
        }
    }
}
