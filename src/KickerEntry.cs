/*
 * Arms the linked Kicker when a vehicle heading in one of the kicker's allowed directions enters
 * this trigger; unlike the kicker, it does not check whether the vehicle is active.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;
public class KickerEntry : MonoBehaviour
{
    public Kicker kicker;

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (!TouchManager.toolEnable && !TouchManager.touchVehicle)
        {
            VehicleTrigger vehicleTrigger = coll.transform.GetComponent<VehicleTrigger>();
            if (vehicleTrigger)
            {
                if ((vehicleTrigger.wheelVehicle.direction == "left" && kicker.left) || (vehicleTrigger.wheelVehicle.direction == "right" && kicker.right))
                {
                    kicker.setEnable();
                }
            }
        }
    }
}
