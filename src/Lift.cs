/*
 * Carries a vehicle between two lane heights. move places the vehicle on the lift's x, 1 unit
 * higher, then tweens the lane up or down over 0.8 seconds while moving the three support parts
 * and spinning both gears. Each tween step keeps the vehicle seated on the lane, and completion
 * calls the vehicle's exitLift. setExitState later records top or bottom from the lane's height,
 * forgets the vehicle and re-arms the lift trigger.
 */
using UnityEngine;
public class Lift : MonoBehaviour
{
    public Collider2D trigger;
    public GameObject lane;
    public GameObject part01;
    public GameObject part02;
    public GameObject part03;

    public GameObject largeGrear;
    public GameObject smallGrear;

    public LiftTrigger liftTrigger;

    public float laneOpen = 12;
    public float laneClose;

    private float part01Open = 2.5f;
    private float part02Open = 5f;
    private float part03Open = 7.5f;

    private float part01Close;
    private float part02Close;
    private float part03Close;

    public WheelVehicle wheelVehicle;
    public float offset;

    public State state;
    public enum State
    {
        top, bottom, moveUp, moveDown
    }

    void Start()
    {
        part01Close = part01.transform.position.y;
        part02Close = part02.transform.position.y;
        part03Close = part02.transform.position.y;

    }

    /// <summary>
    /// moveUp and moveDown set state to their destination, so a moveUp request ends with state top
    /// at once, not moveUp.
    /// </summary>
    public void setState(State newState)
    {

        switch (newState)
        {
            case State.moveUp:
                state = newState;
                moveUp(0.25f, false);
                break;

            case State.moveDown:
                state = newState;
                moveDown(0.25f, false);
                break;
            case State.top:
                state = newState;
                break;
            case State.bottom:
                state = newState;
                break;

        }
    }

    public void move(WheelVehicle vehicle)
    {
        wheelVehicle = vehicle;
        wheelVehicle.setAddLift(this);

        wheelVehicle.transform.position = new Vector3(transform.position.x, wheelVehicle.transform.position.y + 1f, wheelVehicle.transform.position.z);
        offset = Mathf.Abs(wheelVehicle.transform.position.y - lane.transform.position.y);
        // Only top and bottom start a ride, and the lift travels to the opposite end.
        if (state == State.bottom)
        {
            moveUp(0.8f, true);
        }
        else if (state == State.top)
        {
            moveDown(0.8f, true);
        }

    }
    public void moveVehicle(float val)
    {

        if (wheelVehicle)
        {
            // Seats the vehicle on the lane: a lane at y 3 and a bottom marker at local y -0.5
            // give vehicle y 4.5.
            float vehicleY = lane.transform.position.y + 1 + Mathf.Abs(wheelVehicle.bottom.transform.localPosition.y);
            wheelVehicle.transform.position = new Vector3(wheelVehicle.transform.position.x, vehicleY, wheelVehicle.transform.position.z);
        }
    }

    public void moveUp(float speed, bool move)
    {
        stopTweens();
        setState(State.top);
       
        // The completion ends the ride only for calls from move; the 0.25-second moves from
        // setState pass false and leave any vehicle in place.
        LeanTween.moveLocalY(lane, laneOpen, speed).setEase(LeanTweenType.easeOutCubic).setOnUpdate(moveVehicle).setOnComplete(() =>{
            if (move && wheelVehicle)
            {
                wheelVehicle.exitLift();
            }
        });
        LeanTween.moveLocalY(part01,  part01Open, speed).setEase(LeanTweenType.easeOutCubic);
        LeanTween.moveLocalY(part02, part02Open, speed).setEase(LeanTweenType.easeOutCubic);
        LeanTween.moveLocalY(part03, part03Open, speed).setEase(LeanTweenType.easeOutCubic);

        // From the 180 degrees set in stopTweens, turning to 1 or 359 degrees spins the two gears
        // opposite ways, and moveDown swaps the pair.
        LeanTween.rotateZ(smallGrear, 1f, speed);
        LeanTween.rotateZ(largeGrear, 359f, speed);

        SoundFX.playSingleSound("lift", false);
    }
    public void moveDown(float speed, bool move)
    {
        stopTweens();
        setState(State.bottom);

        LeanTween.moveLocalY(lane, laneClose, speed).setEase(LeanTweenType.easeOutCubic).setOnUpdate(moveVehicle).setOnComplete(() => {
            if (move && wheelVehicle)
            {
                wheelVehicle.exitLift();
            }
        });
        LeanTween.moveLocalY(part01, -0.15f, speed).setEase(LeanTweenType.easeOutCubic);
        LeanTween.moveLocalY(part02, 0.05f, speed).setEase(LeanTweenType.easeOutCubic);
        LeanTween.moveLocalY(part03, 0.35f, speed).setEase(LeanTweenType.easeOutCubic);

        LeanTween.rotateZ(smallGrear, 359f, speed);
        LeanTween.rotateZ(largeGrear, 1f, speed);
        SoundFX.playSingleSound("lift", false);
    }

    void stopTweens()
    {
        LeanTween.cancel(lane);
        LeanTween.cancel(part01);
        LeanTween.cancel(part02); 
        LeanTween.cancel(part03);
        // Resetting both gears to 180 degrees gives every ride the same starting angle.
        Quaternion rotation = Quaternion.Euler(0, 0, 180);
        largeGrear.transform.rotation = rotation;
        smallGrear.transform.rotation = rotation;
    }

    public void setExitState()
    {
        // Lane local y above 1 counts as top; the default laneOpen of 12 and laneClose of 0 fall
        // clearly on either side.
        if (lane.transform.localPosition.y > 1)
        {
            setState(State.top);
        }
        else
        {
            setState(State.bottom);
        }
        resetWheelVehicle();
        liftTrigger.enable = true;
    }

    public void resetWheelVehicle()
    {
        wheelVehicle = null;

    }
}
