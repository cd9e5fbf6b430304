/*
 * Pulls a vehicle into a curve and shoots it back out. When an active, unblocked vehicle heading
 * the curve's way enters while the curve is empty, the curve records whether the vehicle arrived
 * above or below centerPos. It then flags overlapping curves as blocked, plays the entry-side
 * particle, hands itself to the vehicle's absorbToCurve and schedules eject 0.2 seconds later.
 * eject plays the other particle, pushes the vehicle out through ejectCurve and returns the curve
 * to empty. A blocked curve ignores entries until an active vehicle leaves it while it is empty.
 */
using UnityEngine;
using System.Collections.Generic;
public class Curve : MonoBehaviour
{
    public Transform rayHolder;

    public enum Direction
    {
        left,
        right
    }

    public enum VerticalState
    {
        top,
        bottom
    }

    public enum State
    {
        empty,
        absorb,
        eject
    }

    public Direction direction;
    public VerticalState verticalState;
    public State state;

    public ParticleSystem topParticle;
    public ParticleSystem bottomParticle;

    public Transform centerPos;
    public Transform topPosition;
    public Transform bottomPosition;
    [HideInInspector]
    public Transform traget;
    WheelVehicle wheelVehicle;

    List<Transform> rayList;
    ColliderItem colliderItem;

    public bool isBlocked;

    void Awake(){
        // The parent's ColliderItem identifies this curve so overlap detection can skip it; every
        // direct child of rayHolder becomes a probe point.
        colliderItem = transform.parent.transform.GetComponent<ColliderItem>();
        rayList = new List<Transform> ();
        foreach (Transform ray in rayHolder) {
            rayList.Add (ray);
        }
    }
    
    void setState(State newState)
    {
        switch (newState) {
        case State.absorb:
             
            setStateAbsorb();
            break;
        }
        state = newState;
    }
    void setStateAbsorb()
    {
       
        dectectOvelays();
        // traget is the position opposite the entry side: a vehicle entering at the top aims for
        // bottomPosition, one entering at the bottom for topPosition.
        traget = bottomPosition;
        if (verticalState == VerticalState.top) {
            topParticle.Play ();
            traget = bottomPosition;
        } 
        else {
            bottomParticle.Play ();
            traget = topPosition;
        }

        wheelVehicle.absorbToCurve(this);
        LeanTween.delayedCall (gameObject, 0.2f, eject);
    }
    void eject()
    {
        setState (State.eject);

        if (verticalState == VerticalState.bottom) {
            topParticle.Play ();
        } else {
            bottomParticle.Play ();
        }

        // Force scales with the vehicle's weight: gravityScale 1 and mass 1.5 give 525, which
        // becomes -525 for a vehicle heading right.
        float force = wheelVehicle.body.gravityScale * wheelVehicle.body.mass * 350;

        if (wheelVehicle.direction == "right") {
            force = -force;
        }
        wheelVehicle.ejectCurve (force);
        setState (State.empty);
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (!TouchManager.toolEnable && !TouchManager.touchVehicle) {
            if (state == State.empty) {
                ColliderController colliderController = coll.transform.GetComponent<ColliderController> ();
                if (colliderController) {
                    wheelVehicle = colliderController.vehicle;
                    if (wheelVehicle.active && !isBlocked) {
                        if ((wheelVehicle.direction == "left" && direction == Direction.left) || 
                             (wheelVehicle.direction == "right" && direction == Direction.right)) {
                            if (wheelVehicle.bottom.position.y >= centerPos.transform.position.y) {
                                verticalState = VerticalState.top;
                            } else {
                                verticalState = VerticalState.bottom;
                            }
                            setState (State.absorb);
                        }
                    }
                }
            }
        }
    }
    private void OnTriggerExit2D(Collider2D coll)
    {
        if (!TouchManager.toolEnable && !TouchManager.touchVehicle) {
            if (state == State.empty) {
                ColliderController colliderController = coll.transform.GetComponent<ColliderController> ();
                if (colliderController) {
                    wheelVehicle = colliderController.vehicle;
                    // Only an exit while the curve is empty and the vehicle is active clears
                    // isBlocked.
                    if (wheelVehicle.active && isBlocked) {
                        isBlocked = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Casts a ray from each probe and marks the curve of every other ColliderItem it hits as
    /// blocked, so those curves ignore entries until they are cleared.
    /// </summary>
    public void dectectOvelays(){
        for (int i = 0; i < rayList.Count; i++) {
            Transform probe = rayList [i];
            Ray2D ray = new Ray2D (new Vector2 (probe.position.x, probe.position.y), Vector3.forward);
            RaycastHit2D[] rayCastHits = Physics2D.RaycastAll (ray.origin, ray.direction);
            foreach (RaycastHit2D rayCastHit in rayCastHits) {
                if (rayCastHit && rayCastHit.collider && rayCastHit.collider.gameObject) {
                    ColliderItem targetColliderItem = rayCastHit.collider.transform.GetComponent<ColliderItem> ();
                    if(targetColliderItem && targetColliderItem != colliderItem && targetColliderItem.curve){
                        targetColliderItem.curve.isBlocked = true;
                    }
                 }
            }
        }
    }


}
