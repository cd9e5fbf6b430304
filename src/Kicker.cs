/*
 * Launches a salto for a vehicle passing a kicker in an allowed direction, where the right and
 * left flags choose which directions count. The kicker starts disarmed, and KickerEntry arms it
 * through setEnable. The next entry by an active vehicle then calls startSalto and records a
 * stunt, and the matching exit calls startLoopSalto.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;

public class Kicker : MonoBehaviour
{

    public bool right;
    public bool left;
    
    /// <summary>
    /// False by default, so nothing fires until setEnable is called.
    /// </summary>
    bool enable;
    /// <summary>
    /// Set when an entry fires; the exit that follows starts the loop salto and clears it.
    /// </summary>
    bool fired;

    private void setTriggerEvent(WheelVehicle vehicle)
    {
        if ((vehicle.direction == "right" && right) || (vehicle.direction == "left" && left))
        {
            // direction is always set once the outer test passes, so startSalto runs for every
            // allowed vehicle.
            string direction = "null";
            if (right && vehicle.direction == "right")
            {
                direction = "right";
            }
            if (left && vehicle.direction == "left")
            {
                direction = "left";
            }
            if (direction != "null")
            {
                vehicle.startSalto();
                SoundFX.playSound("swoosh");
            }

            
            vehicle.addStunt("salto", gameObject);
        }
        
    }
    void setTriggerExitEvent(WheelVehicle vehicle)
    {
        vehicle.startLoopSalto();
    }

    public void setEnable()
    {
        enable = true;
    }
    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (!TouchManager.toolEnable && !TouchManager.touchVehicle)
        {
            VehicleTrigger vehicleTrigger = coll.transform.GetComponent<VehicleTrigger>();
            // Disarms and marks fired even when the vehicle's direction is not allowed, so that
            // vehicle's exit still triggers the loop salto.
            if (enable && vehicleTrigger && vehicleTrigger.wheelVehicle.active)
            {
                setTriggerEvent(vehicleTrigger.wheelVehicle);
                enable = false;
                fired = true;
            }
        }
    }
    private void OnTriggerExit2D(Collider2D coll)
    {
        if (!TouchManager.toolEnable && !TouchManager.touchVehicle)
        {

            VehicleTrigger vehicleTrigger = coll.transform.GetComponent<VehicleTrigger>();
            // Exit acts only after an entry has fired. The kicker stays disarmed until KickerEntry
            // arms it again.
            if (fired && vehicleTrigger && vehicleTrigger.wheelVehicle.active)
            {
                setTriggerExitEvent(vehicleTrigger.wheelVehicle);
                enable = false;
                fired = false;
            }
        }
    }
}
