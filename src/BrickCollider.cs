/*
 * Relays strong vehicle hits to its Block. A collision faster than block.relativeVelocity on
 * either axis, from a WheelVehicle or a ColliderController, advances the block one stage in the
 * vehicle's direction. The enable flag limits this to one hit per contact, reset when the vehicle
 * or controller separates.
 */
using UnityEngine;

public class BrickCollider : MonoBehaviour {

    public Block block;
    bool enable = true;

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (!TouchManager.toolEnable && !TouchManager.touchVehicle)
        {
            if (block)
            {
                // With the default of 15, a hit at relative velocity (-16, 2) passes because 16 >
                // 15, while (10, 12) does not.
                if (Mathf.Abs(coll.relativeVelocity.x) > block.relativeVelocity || Mathf.Abs(coll.relativeVelocity.y) > block.relativeVelocity)
                {
                    WheelVehicle vehicle = coll.transform.GetComponent<WheelVehicle>();
                    ColliderController controller = coll.transform.GetComponent<ColliderController>();
                    if (controller)
                    {
                        vehicle = controller.scope.scope;
                    }
                    if (enable)
                    {
                        if (vehicle || controller)
                        {
                            enable = false;

                            block.toggleBlock(vehicle.direction);
                        }
                    }
                }
            }
        }
    }

    void OnCollisionExit2D(Collision2D coll)
    {
        if (!TouchManager.toolEnable && !TouchManager.touchVehicle)
        {
            WheelVehicle vehicle = coll.transform.GetComponent<WheelVehicle>();
            ColliderController controller = coll.transform.GetComponent<ColliderController>();
            if (!enable)
            {
                if (vehicle || controller)
                {
                    enable = true;
                }
            }
        }
    }
}
