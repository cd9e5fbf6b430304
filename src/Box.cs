/*
 * A physics box that plays a "box" sound when a vehicle hits it, and floats in water. The enable
 * flag allows the sound once per contact: it is cleared on a hit and restored when the vehicle
 * separates. Water is tracked as a list of overlapping WaterBlockCollider triggers, so the physics
 * changes apply only on entering the first and leaving the last.
 */
using UnityEngine;
using System.Collections.Generic;

public class Box : MonoBehaviour {

    public Rigidbody2D body;
    float defaultGravityScale;

    bool enable = true;

    List<WaterBlockCollider> waterList = new List<WaterBlockCollider>();

    void Awake() {
        // Saved so that leaving water restores the body's original gravity.
        defaultGravityScale = body.gravityScale;
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (enable)
        {
            if (!TouchManager.toolEnable && !TouchManager.touchVehicle)
            {
                WheelVehicle wheelVehicle = coll.transform.GetComponent<WheelVehicle>();
                ColliderController controller = coll.transform.GetComponent<ColliderController>();
                // A hit on a ColliderController counts as a hit by the vehicle it refers to
                // through scope.scope.
                if (controller)
                {
                    wheelVehicle = controller.scope.scope;
                }
                if (wheelVehicle) {
                    SoundFX.playSingleSound("box", false);
                    enable = false;
                }
            }
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {

        WaterBlockCollider waterCollider = coll.transform.GetComponent<WaterBlockCollider>();
        if (waterCollider)
        {
            addWaterBlock(waterCollider);
        }
    }

    void OnTriggerExit2D(Collider2D coll)
    {

        WaterBlockCollider waterCollider = coll.transform.GetComponent<WaterBlockCollider>();
        if (waterCollider)
        {
            removeWaterBlock(waterCollider);
        }
    }

    void OnCollisionExit2D(Collision2D coll)
    {

        if (!TouchManager.toolEnable && !TouchManager.touchVehicle)
        {
            WheelVehicle wheelVehicle = coll.transform.GetComponent<WheelVehicle>();
            ColliderController controller = coll.transform.GetComponent<ColliderController>();
            if (controller)
            {
                wheelVehicle = controller.scope.scope;
            }
            if (wheelVehicle)
            {
                enable = true;
            }
        }
    }

    void addWaterBlock(WaterBlockCollider water)
    {
        if (!waterList.Contains(water))
        {
            waterList.Add(water);
            // On entering the first water, speed drops to a third on both axes, so (9, -6) becomes
            // (3, -2). Gravity nearly vanishes, so the box floats.
            if (waterList.Count == 1)
            {
                body.velocity = new Vector2(body.velocity.x/3, body.velocity.y/3);
                body.angularDrag = 1;
                body.gravityScale = 0.02f;
            }
        }
    }

    void removeWaterBlock(WaterBlockCollider water)
    {
        if (waterList.Contains(water))
        {
            waterList.Remove(water);
            // Gravity returns only when the last water is left. Angular drag is set to 0.01 rather
            // than taken from a saved value.
            if (waterList.Count == 0)
            {
                body.gravityScale = defaultGravityScale;
                body.angularDrag = 0.01f;
            }
        }
    }
}
