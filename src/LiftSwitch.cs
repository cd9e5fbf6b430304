/// <summary>
/// Trigger that picks a lift's direction when an active vehicle enters and releases the lift when
/// one leaves. Both are ignored while a tool is in use or a vehicle is being touched. The vehicle's
/// bottom height is compared with the lift's open lane level minus 7. At or above it, a lift at the
/// bottom moves up; below it, a lift at the top moves down. Lifts in any other state are left
/// alone.
/// </summary>
public class LiftSwitch : UnityEngine.MonoBehaviour {
    public Lift lift;
    private void OnTriggerEnter2D(UnityEngine.Collider2D coll) {
        if (!TouchManager.toolEnable && !TouchManager.touchVehicle) {
            VehicleTrigger vehicleTrigger = coll.transform.GetComponent<VehicleTrigger>();
            if (vehicleTrigger && vehicleTrigger.wheelVehicle.active) {
                WheelVehicle wheelVehicle = vehicleTrigger.wheelVehicle;
                if (wheelVehicle.transform.position.y + wheelVehicle.bottom.transform.localPosition.y >= lift.transform.position.y + lift.laneOpen - 7f) {
                    if (lift.state == Lift.State.bottom) {
                        lift.setState(Lift.State.moveUp);
                    }
                } else if (lift.state == Lift.State.top) {
                    lift.setState(Lift.State.moveDown);
                }
            }
        }
    }

    private void OnTriggerExit2D(UnityEngine.Collider2D coll) {
        if (!TouchManager.toolEnable && !TouchManager.touchVehicle) {
            VehicleTrigger vehicleTrigger = coll.transform.GetComponent<VehicleTrigger>();
            if (vehicleTrigger && vehicleTrigger.wheelVehicle.active) {
                lift.setExitState();
            }
        }
    }
}
