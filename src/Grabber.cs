/*
 * Catches a vehicle on a motor-driven swinging arm and spins it until release. captureVehicle
 * blocks further catches, drops the arm's gravity and angular drag, joins the vehicle's eye point
 * to the arm with the fixed joint and seeds a motor speed from the vehicle's horizontal speed.
 * Update then ramps that speed toward the configured motor speed each frame and raises the sound
 * pitch each time the arm swings through upright. throwAway and deactivateGrabber both detach the
 * joint, stop the motor and restore the saved physics values; throwAway re-enables catching after
 * 0.2 seconds, while deactivateGrabber zeroes rotation and re-enables at once.
 */
using Spine.Unity;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class Grabber : MonoBehaviour
{
    public FixedJoint2D fixedJoint2D;
    public HingeJoint2D hingeJoint2D;
    public Rigidbody2D body;
    public SkeletonAnimation skeletonAnimation;
    public GrabberTrigger grabberTrigger;
    public Transform anchor;
    public bool accelerate = false;
    private float motorSpeed;
    private float currentSpeed;
    private float gravityScale;
    private float angularDrag;
    private float pitch;
    public WheelVehicle wheelVehicle;
    public Vector3 wheelVehiclePosition;
    
    public bool enable = true;
    private bool playSound = true;
    /// <summary>
    /// Stores the scene-configured motor speed, gravity scale and angular drag so a release can
    /// restore them after a capture overrides them.
    /// </summary>
    private void Awake()
    {
        skeletonAnimation = GetComponent<SkeletonAnimation>();
        motorSpeed = hingeJoint2D.motor.motorSpeed;
        gravityScale = body.gravityScale;
        angularDrag = body.angularDrag;
    }

    public void captureVehicle(WheelVehicle vehicle)
    {
        
        enable = false;
        accelerate = true;
        skeletonAnimation.state.SetAnimation(0, "grab", false);
        body.gravityScale = 0;
        body.angularDrag = 0;
        pitch = 0.3f;
        SoundFX.pitchSound("grabber", pitch);
        SoundFX.playSound("grabber");
        // The seed opposes the vehicle's motion at twice its speed: moving right at 10 gives -20,
        // then a nudge of 1 moves it down to -21 for a right-heading vehicle, or up for a left
        // one.
        currentSpeed = -(vehicle.body.velocity.x * 2);
        wheelVehicle = vehicle;
        wheelVehiclePosition = wheelVehicle.transform.position;
        wheelVehicle.setAddGrabber(this);
        fixedJoint2D.connectedBody = wheelVehicle.body;
        fixedJoint2D.connectedAnchor = new Vector2(wheelVehicle.eye.localPosition.x, wheelVehicle.eye.localPosition.y);
        fixedJoint2D.enabled = true;

        if (wheelVehicle.direction == "right")
        {
            if (currentSpeed - 1 > -motorSpeed)
            {
                currentSpeed -= 1;
            }

        }
        else if (wheelVehicle.direction == "left")
        {
            currentSpeed += 1;
        }
        SoundFX.playSound("balloonCatch");
        vehicle.addStunt("grabber", gameObject);
    }

    public void throwAway()
    {
        accelerate = false;
        fixedJoint2D.connectedBody = null;
        fixedJoint2D.enabled = false;
        hingeJoint2D.useMotor = false;

        body.gravityScale = gravityScale;
        body.angularDrag = angularDrag;

        skeletonAnimation.state.SetAnimation(0, "active", true);
        currentSpeed = 0;
        LeanTween.delayedCall(gameObject, 0.2f, reset);
        SoundFX.playSound("grabberEject");
        resetWheelVehicle();
    }

    public void deactivateGrabber()
    {
        accelerate = false;
        fixedJoint2D.connectedBody = null;
        fixedJoint2D.enabled = false;
        hingeJoint2D.useMotor = false;

        body.gravityScale = gravityScale;
        body.angularDrag = angularDrag;

        skeletonAnimation.state.SetAnimation(0, "active", true);
        currentSpeed = 0;
        transform.rotation = Quaternion.Euler(0, 0, 0);
        resetWheelVehicle();
        reset();
    }

    public void reset()
    {
        enable = true;
    }

    public void deleteItem()
    {

        // Only a held vehicle is told to leave the grabber.
        if (wheelVehicle)
        {
            wheelVehicle.removeFromGrabber();
            resetWheelVehicle();
        }
    }

    public void resetWheelVehicle()
    {
        wheelVehicle = null;

    }

    void setSpeed()
    {
        var motor = hingeJoint2D.motor;
        motor.motorSpeed = currentSpeed;
        hingeJoint2D.motor = motor;
        hingeJoint2D.useMotor = true;
    }
    private void Update()
    {
        if (accelerate)
        {
            if (wheelVehicle)
            {
                if (wheelVehicle.direction == "right")
                {
                    // Ramps by 2 per frame and clamps: with motorSpeed 300, a right-heading
                    // vehicle goes -21, -23 and so on until it is held at -300; left mirrors this
                    // toward +300.
                    if (currentSpeed - 2 > -motorSpeed)
                    {
                        currentSpeed -= 2;
                    }
                    else
                    {
                        currentSpeed = -motorSpeed;
                    }

                }
                else if (wheelVehicle.direction == "left")
                {
                    if (currentSpeed + 2 < motorSpeed)
                    {
                        currentSpeed += 2;
                    }
                    else
                    {
                        currentSpeed = motorSpeed;
                    }
                }


                // rotation.z is the quaternion component, the sine of half the angle, so ±0.05 is
                // within about 5.7 degrees of upright and beyond ±0.5 is past 60 degrees.
                // playSound re-arms only after a wide swing, so each pass through upright plays
                // once, with pitch rising by 0.1 up to 1.8.
                if (transform.rotation.z > -0.05f && transform.rotation.z < 0.05f && playSound)
                {
                    playSound = false;
                    if (pitch + 0.1f < 1.8f)
                    {
                        pitch += 0.1f;

                    }
                    else
                    {
                        pitch = 1.8f;
                    }
                    SoundFX.pitchSound("grabber", pitch);
                    SoundFX.playSound("grabber");
                }
                else if (transform.rotation.z < -0.5f || transform.rotation.z > 0.5f)
                {
                    if (!playSound)
                    {
                        playSound = true;
                    }
                }
                setSpeed();
            }
        }
        
    }
}
