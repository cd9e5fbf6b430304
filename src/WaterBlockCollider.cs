/*
 * A water trigger that registers a vehicle in its water list, unless the vehicle carries a grabber
 * or balloons. Splash particles play when a vehicle enters its first water block and again when it
 * leaves its last one. Tool and touch modes turn both handlers off.
 */
using UnityEngine;

public class WaterBlockCollider : MonoBehaviour
{
    bool isInside;
    public ParticleSystem particel;

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (!TouchManager.toolEnable && !TouchManager.touchVehicle)
        {
            WheelVehicle wheelVehicle = coll.transform.GetComponent<WheelVehicle>();
            if (wheelVehicle)
            {
                if (wheelVehicle.fxState != VehicleBase.FXState.grabber && wheelVehicle.fxState != VehicleBase.FXState.balloon)
                {
                    // The count is read before AddWaterBlock, so zero means this is the first
                    // water block touched.
                    if (wheelVehicle.waterBlocks.Count <= 0)
                    {
                        particel.Play();
                    }
                    wheelVehicle.AddWaterBlock(this);
                }
            }
        }
    }

    void OnTriggerExit2D(Collider2D coll)
    {
        if (!TouchManager.toolEnable && !TouchManager.touchVehicle)
        {
            WheelVehicle wheelVehicle = coll.transform.GetComponent<WheelVehicle>();
            if (wheelVehicle)
            {
                if (wheelVehicle.fxState != VehicleBase.FXState.grabber && wheelVehicle.fxState != VehicleBase.FXState.balloon)
                {
                    wheelVehicle.removeWaterBlock(this);
                    // The count is read after removal, so zero means the vehicle has left all
                    // water.
                    if (wheelVehicle.waterBlocks.Count <= 0)
                    {
                        particel.Play();
                    }
                }
            }
        }
    }
}
