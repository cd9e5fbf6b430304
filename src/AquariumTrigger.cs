/*
 * Plays the water-splash animation on both wheels of a vehicle entering this trigger, once per
 * visit. The enable flag is cleared on entry and restored when the vehicle leaves. Both handlers
 * do nothing while a tool is in use or the vehicle is being touched.
 */
using UnityEngine;

public class AquariumTrigger : MonoBehaviour {

    bool enable = true;

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (!TouchManager.toolEnable && !TouchManager.touchVehicle)
        {
            VehicleBase vehicle = coll.transform.GetComponent<VehicleBase>();
            if (vehicle)
            {
                if (enable)
                {
                    enable = false;
                    vehicle.frontWheelSprite.playWatersplashAnim();
                    vehicle.rearWheelSprite.playWatersplashAnim();
                }
            }
        }
    }

    void OnTriggerExit2D(Collider2D coll)
    {
        if (!TouchManager.toolEnable && !TouchManager.touchVehicle)
        {
            VehicleBase vehicle = coll.transform.GetComponent<VehicleBase>();
            if (vehicle)
            {
                if (!enable)
                {
                    enable = true;
                }
            }
        }
    }
}
