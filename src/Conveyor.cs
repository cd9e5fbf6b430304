/*
 * Boosts a vehicle that lands on a conveyor belt. On a trigger entry from above, setTriggerEvent
 * sets the vehicle's velocity from the belt's State and the vehicle's direction, plays wheel
 * booster animations and a booster sound, raises camera smoothing, then records a stunt. The
 * private enable flag latches after one boost, and an active vehicle's trigger exit clears it, so
 * the belt fires once per pass.
 */
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;
public class Conveyor : MonoBehaviour
{
    public List<SkeletonAnimation> animList;
    public State state;
    public string idleName;
    private VehicleBase vehicle;
    public enum State
    {
        left,
        right,
        both
    }

    private bool enable = true;

    private void Start()
    {
        foreach (var anim in animList)
        {
            anim.state.SetAnimation(0, idleName, true);
        }
    }
    void setTriggerEvent(VehicleBase vehicle)
    {
        // A both-way belt boosts either direction; a one-way belt boosts only a vehicle heading
        // its own way.
        if (((state == State.both && vehicle.direction == "right") || (state == State.right && vehicle.direction == "right")))
        {
            Vector2 velocity = new Vector2(150, 0);
            // One-way belts tilt the vehicle by 22.5 degrees, lock its rotation and launch it on a
            // diagonal (90, 45) instead of the flat (150, 0) of a both-way belt.
            if (state != State.both)
            {
                vehicle.transform.rotation = Quaternion.Euler(0, 0, 22.5f);
                vehicle.body.freezeRotation = true;
                velocity = new Vector2(90, 45);
            }
            vehicle.body.velocity = velocity;
            
            vehicle.frontWheelSprite.playHBoosterAnim();
            vehicle.rearWheelSprite.playHBoosterAnim();
            Main.cameraController.smoothFactor = 15;
            SoundFX.playSound("booster");
        }
        if (state == State.both && vehicle.direction == "left" || state == State.left && vehicle.direction== "left")
        {
            Vector2 velocity = new Vector2(-150, 0);
            if (state != State.both)
            {
                vehicle.transform.rotation = Quaternion.Euler(0, 0, -22.5f);
                vehicle.body.freezeRotation = true;
                velocity = new Vector2(-90, 45);
            }
            vehicle.body.velocity = velocity;
            
            vehicle.frontWheelSprite.playHBoosterAnim();
            vehicle.rearWheelSprite.playHBoosterAnim();
            Main.cameraController.smoothFactor = 15;
            SoundFX.playSound("booster");
        }
        // Runs whether or not a branch matched, so a stunt is recorded even for a vehicle going
        // against a one-way belt.
        vehicle.addStunt("conveyor", gameObject);
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (!TouchManager.toolEnable && !TouchManager.touchVehicle)
        {
            VehicleTrigger vehicleTrigger = coll.transform.GetComponent<VehicleTrigger>();
            if (vehicleTrigger && enable)
            {
                VehicleBase vehicle = vehicleTrigger.wheelVehicle;
                // Height check, for example: vehicle at y 3 with its bottom marker at local y -0.5
                // gives 3.5, so a belt at y 3.2 fires and one at y 4 does not.
                if (vehicle && (vehicle.transform.position.y - vehicle.bottom.transform.localPosition.y >= transform.position.y))
                {
                    setTriggerEvent(vehicle);
                    enable = false;
                }
            }
        }
    }

    private void OnTriggerExit2D(Collider2D coll)
    {
        if (!TouchManager.toolEnable)
        {
            VehicleTrigger vehicleTrigger = coll.transform.GetComponent<VehicleTrigger>();
            if (vehicleTrigger)
            {
                VehicleBase vehicle = vehicleTrigger.wheelVehicle;
                // Any leaving vehicle gets its rotation unfrozen, but only an active one re-arms
                // the belt.
                vehicle.body.freezeRotation = false;
                if (vehicle.active)
                {
                    enable = true;
                }
            }
        }
    }
}
