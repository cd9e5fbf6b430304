/*
 * Simulates one vehicle in a 2D physics game: a Rigidbody2D body joined by WheelJoint2D motors to
 * a front and a rear wheel body, with sprite wheels, particles, a driver animation and a sound
 * engine that follow it. Behaviour is split across four state fields: element (ground or air),
 * verticalDirection, state (drag and drive input phases) and fxState (water, salto, grabber, lift,
 * curve, tunnel, balloon). setElement, setFXState and setState run the matching enter routine
 * before or after storing the new value, and those routines change gravity, layers, joints, motors
 * and sounds. setStartProps fills in the joints, wheel sprites, renderer list and distance joints
 * that most other methods dereference. Each level-mode frame, Update syncs the wheel sprites,
 * counts loops and airtime, and switches between ground and air from the wheel contact list.
 * Collisions arrive through OnCollisionEnter2D and setHit, and UI.state chooses between editor and
 * level branches throughout.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System.Collections.Generic;

public class VehicleBase : MonoBehaviour
{

    #region MEMBERS

    private string currentSortingLayer;

    public VehicleSoundEngine soundEngine;
    public Driver driver;
    /// <summary>
    /// True between setActive or setActiveInEditMode and setInactive; setState ignores startDrive
    /// and drive while it is false, and the idle shake in Update runs only when it is true.
    /// </summary>
    [HideInInspector]
    public bool active;
    /// <summary>
    /// Child object that setStartProps creates and that serves as a LeanTween target (delayed
    /// damping reset, motor spin-down, water exit, splash replay), so
    /// LeanTween.cancel(tweenTrigger) stops all of these together without touching tweens on other
    /// objects.
    /// </summary>
    [HideInInspector]
    public GameObject tweenTrigger;

    [HideInInspector]
    public Transform bodySprite;

    /// <summary>
    /// Set by this body's own OnCollisionEnter2D and OnCollisionExit2D; setHit treats it like
    /// ground contact when deciding on hit effects.
    /// </summary>
    [HideInInspector]
    public bool bodyIsOnGround;

    /// <summary>
    /// Set by setTopContact when the roof touches at a tilt between 90 and 250 degrees, cleared by
    /// exitTopContact and flipBack; while set, setStartDriveState flips the car back and the
    /// airtime counter stays off.
    /// </summary>
    [HideInInspector]
    public bool isOnTop;
    /// <summary>
    /// Pooled "CarFire" object shown while the car lies on its roof; stopFire destroys it and sets
    /// this back to null.
    /// </summary>
    private GameObject fireParticle;
    private SortingGroup sortingGroup;

    private Bluelamp bluelamp;

    private Transform vehicleHolder;
    /// <summary>
    /// Sibling component passed to the touch manager, Vehicles.deleteVehicle and the sound engine,
    /// and compared against the active vehicle in editor drag.
    /// </summary>
    private WheelVehicle wheelVehicle;

    [HideInInspector]
    public bool changeDir; 
    [HideInInspector]
    public bool isCurrentVehicle;
    /// <summary>
    /// When true, setDriveState ignores a change of newDirection; set on entering a curve and by
    /// startDriveEndless while the pointer is down, cleared when a drag ends.
    /// </summary>
    [HideInInspector]
    public bool endlessDriveEnable;
    private bool charIsInside;

    /// <summary>
    /// Set by the first setHit after activation and cleared by setInactive; the airtime counter in
    /// Update only runs once it is true.
    /// </summary>
    private bool firstGroundContact;

    /// <summary>
    /// Non-null only while an airborne phase has lasted at least one second; every path that ends
    /// the phase calls reset() and sets it back to null.
    /// </summary>
    public AirtimeCounter airtimeCounter;

    /// <summary>
    /// Target motor speed written to both wheel joints; setDriveState makes it negative when
    /// driving right and positive when driving left, clamped to maxSpeed in magnitude.
    /// </summary>
    [HideInInspector]
    public float currentSpeed;
    [HideInInspector]
    public float currentBreakSpeed;
    /// <summary>
    /// Damping ratios read from the wheel joints in setStartProps and passed back by
    /// stabilizeRotation and resetWheelDampingAndDragAngle.
    /// </summary>
    [HideInInspector]
    public float frontWheelDamping;
    [HideInInspector]
    public float rearWheelDamping;
    [HideInInspector]
    public float speedMultiplier;
    /// <summary>
    /// Gravity scale captured in setStartProps; restored after grabber (0), water (-0.05) and lift
    /// states change it.
    /// </summary>
    [HideInInspector]
    public float defaultGravityScale;
    /// <summary>
    /// Mass captured in setStartProps; setGrabberState forces mass 1 and removeFromGrabber restores
    /// this value.
    /// </summary>
    [HideInInspector]
    public float defaultMass;


    public int wheelNumber = 2;
   
 
    /// <summary>
    /// Angular drag put on the body when a wheel leaves the ground while drag is at
    /// defaultAngularDrag; setWheelsOnGround lowers it back to the default once both wheels are
    /// down again.
    /// </summary>
    public float maxAngularDrag = 10.0f;
    public float defaultAngularDrag = 5.0f;
    /// <summary>
    /// Angular drag on the sprite wheel bodies while the motor is off; setStartDriveState sets it
    /// to 0 so the wheels spin freely.
    /// </summary>
    public float defaulWheelAngularDrag = 5.0f;

    public float minGravityScale = 10.0f;
    /// <summary>
    /// Step added to currentSpeed on every setDriveState call until maxSpeed is reached.
    /// </summary>
    public float acceleration = 5.0f;
    public float maxSpeed = 50.0f;
    /// <summary>
    /// Upward relative force pushed into the body every 0.3 seconds while the active car idles on
    /// the ground; 0 turns the idle shake off.
    /// </summary>
    public float idleForce = 2000f;

    /// <summary>
    /// Distance of each authored suspension angle from 90 degrees, so flipDirection can mirror the
    /// angle around 90; for example a front angle of 100 gives 10, set back to 100 facing right and
    /// to 80 facing left.
    /// </summary>
    private float frontSuspensionAngleDiv;
    private float rearSuspensionAngleDiv;

    public Rigidbody2D body;
    public Collider2D bodyCollider;
    public TrailRenderer flyingTrail;
    public ParticleSystem accelerateParticle;

    /// <summary>
    /// Its Collider2D bounds give the half width and half height that checkPosition keeps inside
    /// the camera borders.
    /// </summary>
    public Transform vehicleTrigger;

    public bool missionVehicle;
    /// <summary>
    /// Sorting order written by swapSortingLayer; setStartProps sets it from its id argument.
    /// </summary>
    public int zIndex;

    [HideInInspector]
    public Transform eye;
    [HideInInspector]
    public Transform bottom;
    [HideInInspector]
    public Transform back;

    public bool rotateExhaust = true;

    /// <summary>
    /// Marker transforms for the resting wheel positions; setWheelToDefaultPosition and
    /// setWheelSpriteToDefaultPosition move the wheels back onto them.
    /// </summary>
    public Transform frontWheelPosition;
    public Transform rearWheelPosition;
  
    /// <summary>
    /// Physics wheel transforms; setStartDragState moves them under the vehicle's parent while
    /// dragging and setStopDragState makes them children again.
    /// </summary>
    public Transform frontWheel;
    public Transform rearWheel;
    /// <summary>
    /// VehicleWheel components with their own bodies and colliders; syncWheels places them from the
    /// physics wheels, and setStartProps replaces any Inspector value with the children named
    /// "frontWheelSprite" and "rearWheelSprite".
    /// </summary>
    public VehicleWheel frontWheelSprite;
    public VehicleWheel rearWheelSprite;
    public ParticleSystem exhaust;
    /// <summary>
    /// Replaced in Awake by a new child named "cameraTrigger"; stopShake puts its local position
    /// back to zero.
    /// </summary>
    public Transform cameraTarget;
    /// <summary>
    /// Optional child "centerOfMass" whose local position setCenterOffMass copies onto the body,
    /// mirrored in x when facing left.
    /// </summary>
    [HideInInspector]
    public Transform centerOfMass;
    [HideInInspector]
    public Vector2 centerOfMassPosition;

    /// <summary>
    /// Start time of the current airborne phase; the airtime counter appears once Time.time is at
    /// least one second past it, and landing, stunts, grabber, balloon, tunnel and curve events
    /// restart it.
    /// </summary>
    private float jumpStartTime;
    /// <summary>
    /// Y position from the previous level-mode frame, which Update compares against to set
    /// verticalDirection.
    /// </summary>
    private float lastYPos;
    /// <summary>
    /// World position that setDragState moves the vehicle to on each drag update.
    /// </summary>
    public Vector3 currentTouchPos;

    [HideInInspector]
    public Vector3 startTouchPos;


    public bool hitSoundEnable = true;
    /// <summary>
    /// Vertical impact speed above which setHit plays the crash animation and hit sound even when
    /// the horizontal impact is larger.
    /// </summary>
    public int verticalVelocity = 45;

    [HideInInspector]
    public WheelJoint2D frontWheelJoint;
    [HideInInspector]
    public WheelJoint2D rearWheelJoint;

    /// <summary>
    /// All DistanceJoint2D components on this object, enabled while dragged in level mode, grabbed
    /// or in water, and disabled otherwise.
    /// </summary>
    private DistanceJoint2D[] distanceJoint2DList;

    /// <summary>
    /// Every descendant holding a SpriteRenderer or a VehicleDeco, collected by getRenderer; an
    /// object with both is listed twice.
    /// </summary>
    private List<GameObject> rendererList;

    [HideInInspector]
    public float frontWheelPos;
    [HideInInspector]
    public float rearWheelPos;

    [HideInInspector]
    public float frontWheelAnchorPos;
    [HideInInspector]
    public float rearWheelAnchorPos;

    private bool firstSwap = true;

    //editor
    [HideInInspector]
    public List<VehicleWheel> wheels;
    [HideInInspector]
    public Vector2 mousePos;
    /// <summary>
    /// Set during editor drag when the car's bottom sinks more than 3 units below the bottom
    /// collider with more than one vehicle placed; setStopDragState deletes the vehicle if it is
    /// still set on release.
    /// </summary>
    [HideInInspector]
    public bool isOutsideScene;

    [HideInInspector]
    public SpriteRenderer bodyRenderer;

    [HideInInspector]
    public string vehicleName;

    [HideInInspector]
    public Grabber grabber;
    [HideInInspector]
    public Lift lift;
    [HideInInspector]
    public Curve curve;
    [HideInInspector]
    public bool isHiddenByMission;

    /// <summary>
    /// Optional Horse component; when present, air and drive sounds differ and the sprite wheels'
    /// rotation is frozen whenever driving stops.
    /// </summary>
    [HideInInspector]
    public Horse horse;

    public Element element;
    public FXState fxState;
    public VerticalDirection verticalDirection;
    public State state;
    /// <summary>
    /// Time of the last setElement(ground) call, whether or not it was accepted; a landing within
    /// 0.8 seconds of it is accepted even while moving up.
    /// </summary>
    private float lastGroundContact;

    /// <summary>
    /// Sorting layer names passed to swapSortingLayer: inactive at setup and in setInactive, active
    /// in setActive and setActiveInEditMode.
    /// </summary>
    [HideInInspector]
    public string inactiveLayerName = "carLayer";
    [HideInInspector]
    public string frontLayerName = "carLayerFront";
    [HideInInspector]
    public string activeLayerName = "carLayerActive";
    [HideInInspector]
    public bool frontCamera = true;
    [HideInInspector]
    public bool isComplete = true;
    [HideInInspector]
    public bool exitEnable = true;
    /// <summary>
    /// Facing as the string "right" or "left"; every branch compares against these exact strings,
    /// and newDirection holds the requested facing that setDriveState turns to.
    /// </summary>
    [HideInInspector]
    public string direction = "right";
    [HideInInspector]
    public string lastDirection = "right";
    [HideInInspector]
    public string newDirection = "right";
    [HideInInspector]
    public List<Balloons> balloonList = new List<Balloons>();
    private Vector3 velocity = Vector3.zero;
    private bool startSoundEnable = true;
    /// <summary>
    /// False from the start of a drag until the car lands, leaves a grabber or loses its last
    /// balloon; the airtime counter runs only while it is true.
    /// </summary>
    private bool airtimeEnable = true;
    /// <summary>
    /// Names of stunts in the current combo; each stunt after the first awards stars and the list
    /// is cleared after landing.
    /// </summary>
    private List<string> stunts = new List<string>();
    /// <summary>
    /// Z rotation at which the current loop attempt started; -1000 means not yet recorded, and
    /// Update only checks loop progress once setSaltoState has stored a real angle.
    /// </summary>
    private float startRotation = -1000f;
    /// <summary>
    /// Water colliders the car currently overlaps; the first one added switches on the water state
    /// and removing the last one leaves it.
    /// </summary>
    [HideInInspector]
    public List<WaterBlockCollider> waterBlocks = new List<WaterBlockCollider>();



	#endregion


	#region ENUMS

	/// <summary>
	/// Chosen in Update from the wheel contact list: no wheel touching means air, any wheel
	/// touching asks for ground.
	/// </summary>
	public enum Element
	{
		ground,
		air
	}

	public enum VerticalDirection
	{
		up,
		down
	}

	/// <summary>
	/// Input phases for dragging the car and for driving it; setState runs the matching routine for
	/// each.
	/// </summary>
	public enum State
	{
		stopDrive,
		startDrive,
		drive,
		startDrag,
		drag,
		stopDrag
	}

    /// <summary>
    /// The special situation the car is in, at most one at a time; setFXState decides which
    /// transitions are allowed.
    /// </summary>
    public enum FXState
    {
		none,
		water,
		salto,
		grabber,
		curve,
        lift,
        tunnel,
        balloon
	}

	#endregion

	#region UNITY

	/// <summary>
	/// Looks up sibling components and creates the camera target child; runs before setStartProps,
	/// which relies on these lookups.
	/// </summary>
	void Awake ()
    {
        wheelVehicle = this.transform.GetComponent<WheelVehicle>();
        GameObject cameraTargetObject = new GameObject();
        cameraTargetObject.name = "cameraTrigger";
        cameraTarget = cameraTargetObject.transform;
        cameraTarget.SetParent(this.transform);

        horse = transform.GetComponent<Horse>();

        bluelamp = transform.GetComponent<Bluelamp>();

        sortingGroup = transform.GetComponent<SortingGroup>();
    }

    /// <summary>
    /// One-time setup that finds children by the exact names "body", "Eye", "Bottom", "Back",
    /// "vehicleHolder", "image", "frontWheelSprite", "rearWheelSprite" and "centerOfMass", reads
    /// joint settings and leaves the car static; most other methods need the fields it assigns.
    /// </summary>
    public void setStartProps(int id)
    {
        zIndex = id;
        wheels = new List<VehicleWheel>();
        defaultGravityScale = body.gravityScale;
        bodySprite = transform.Find("body");
        eye = transform.Find("Eye");
        bottom = transform.Find("Bottom");
        back = transform.Find("Back");

        this.tweenTrigger = new GameObject();
        this.tweenTrigger.name = "tweenTrigger";
        this.tweenTrigger.transform.SetParent(transform);

        this.driver.setDriver(Main.grid.gridData.driver);

        vehicleHolder = this.transform.Find("vehicleHolder");

        bodyRenderer = transform.Find("image").GetComponent<SpriteRenderer>();

        WheelJoint2D[] joint2DList = this.GetComponents<WheelJoint2D>();

		// Joints are told apart by the name of their connected body; a joint whose connected body
		// is named neither "frontWheel" nor "rearWheel" is left unassigned.
		foreach (WheelJoint2D joint in joint2DList)
		{
            if (joint.connectedBody.name == "frontWheel")
            {
                frontWheelJoint = joint;
                frontWheelAnchorPos = frontWheelJoint.anchor.x;
                frontWheelDamping = frontWheelJoint.suspension.dampingRatio;
                frontSuspensionAngleDiv = Mathf.Abs((frontWheelJoint.suspension.angle - 90));
            }


			if (joint.connectedBody.name == "rearWheel")
			{
                rearWheelJoint = joint;
                rearWheelAnchorPos = rearWheelJoint.anchor.x;
                rearWheelDamping = rearWheelJoint.suspension.dampingRatio;
                rearSuspensionAngleDiv = Mathf.Abs((rearWheelJoint.suspension.angle - 90));
			}
		}
        // Wheels are snapped to their markers first so the stored local x positions are the
        // resting ones.
        setWheelToDefaultPosition();
        frontWheelPos = frontWheel.localPosition.x;
        rearWheelPos = rearWheel.localPosition.x;
        frontWheelSprite = transform.Find("frontWheelSprite").GetComponent<VehicleWheel>();
        rearWheelSprite = transform.Find("rearWheelSprite").GetComponent<VehicleWheel>();
        

        // The flying trail draws one order behind the car and stays hidden until toggleFlyingTrail
        // shows it.
        flyingTrail.sortingLayerName = "carActive";
        flyingTrail.sortingOrder = -1;
        flyingTrail.gameObject.SetActive(false);

        swapSortingLayer(inactiveLayerName);

        if (exhaust)
        {
            exhaust.Stop();
            exhaust.gameObject.SetActive(false);
        }

        rendererList = new List<GameObject>();
        getRenderer(transform);
        // Enables both motors at speed 0; element is still ground (its default), so
        // stabilizeRotation also applies the high angular drag for one second.
        currentSpeed = 0;
        setMotorSpeed();
        stabilizeRotation();

        centerOfMass = transform.Find("centerOfMass");
        if(centerOfMass)
            centerOfMassPosition = new Vector2(centerOfMass.localPosition.x, centerOfMass.localPosition.y);


        distanceJoint2DList = this.GetComponents<DistanceJoint2D>();

        defaultMass = body.mass;

        firstSwap = false;

        // The car starts static with its colliders off; setActive, setInactive in level mode or
        // the end of a drag turn physics back on.
        deactivatePhysics(this.transform);
    }

    /// <summary>
    /// Walks the hierarchy depth first, so nested decorations and sprites are collected too.
    /// </summary>
    private void getRenderer(Transform parentTransform)
    {
        foreach (Transform t in parentTransform)
        {
			SpriteRenderer r = t.GetComponent<SpriteRenderer>();
            VehicleDeco deco = t.GetComponent<VehicleDeco>();
            if (r)
            {
				rendererList.Add(r.gameObject);
            }
			if (deco)
			{
				rendererList.Add(deco.gameObject);
			}

            getRenderer(t);
        }
    }

    /// <summary>
    /// Landing is accepted only when not dragging, not already on the ground, not under balloons,
    /// and either falling or within 0.8 seconds of the previous ground call; for example, touching
    /// again 0.3 seconds after the last contact counts even while bouncing upward. Air is entered
    /// once and repeated calls are ignored.
    /// </summary>
    public void setElement(Element newState)
    {
        switch (newState)
        {
            case Element.ground:

                float lastContact = Time.time - lastGroundContact;

                if (state != State.drag && element != Element.ground && fxState != FXState.balloon)
                {
                    if (verticalDirection == VehicleBase.VerticalDirection.down || lastContact < 0.8f)
                    {
						if (fxState == FXState.salto)
						{
							setFXState(FXState.none);
						}

						setGroundState();
                        element = newState;
                    }
                }

                // Stored even when the landing was refused, so a second ground call within 0.8
                // seconds will succeed.
                lastGroundContact = Time.time;

                if (body.freezeRotation == true)
                {
                    body.freezeRotation = true;
                }
                break;

            case Element.air:

                if (element != Element.air)
                {
                    setAirState();
                    element = newState;
                }
                break;
        }

        displayStates();
    }

    /// <summary>
    /// Grabber and balloon take priority: while one of them is active, lift and water requests are
    /// dropped and a curve request skips its enter routine. Entering balloon or grabber from a lift
    /// leaves the lift first, and grabber from water clears the water list.
    /// </summary>
    public void setFXState(FXState newState)
    {
        switch (newState)
		{
            // Returning to none also clears the water collider list and deletes the bubble
            // particle.
            case FXState.none:
                fxState = newState;
                resetWaterList();
                break;

            case FXState.balloon:

                if(fxState == FXState.lift)
                {
                    removeFromLift();
                }

                setBalloonState();
                fxState = newState;
                break;

            case FXState.salto:
                setStartSaltoState();
                fxState = newState;
                break;

            case FXState.grabber:

                if(fxState != FXState.grabber)
                {
                    if (fxState == FXState.lift)
                    {
                        removeFromLift();
                    }
                    
                    if (fxState == FXState.water)
                    {
                        resetWaterList();
                    }

                    setGrabberState();
                    fxState = newState;
				}

                break;
            case FXState.lift:

                if (fxState != FXState.grabber && fxState != FXState.balloon)
                {
                    setLiftState();
                    fxState = newState;
                }

                break;

            // Unlike lift and water, a curve request stores the new state even when the enter
            // routine was skipped.
            case FXState.curve:

                if (fxState != FXState.grabber && fxState != FXState.balloon)
                {
                    setCruveState();
                }

                fxState = newState;

                break;

            case FXState.tunnel:

                setTunnelState();
                fxState = newState;

                break;
            case FXState.water:

                if (fxState != FXState.grabber && fxState != FXState.balloon)
                {
                    setWaterState();
                    fxState = newState;
                }

                break;
		}


        displayStates();
    }

	/// <summary>
	/// Only stores the value and refreshes the debug label; nothing else reacts here.
	/// </summary>
	public void setVerticalDirection(VerticalDirection newState)
	{
        switch (newState)
        {
            case VerticalDirection.up:
                

                if (verticalDirection != VerticalDirection.up)
                {
                    verticalDirection = newState;
                }
                break;

            case VerticalDirection.down:
                
			
                if (verticalDirection != VerticalDirection.down)
                {
                    verticalDirection = newState;
                }

      
                break;
        }

		displayStates();
	}
		
    /// <summary>
    /// Drag states are accepted in the editor even for an inactive car, drive states only for an
    /// active one, and stopDrive always. The field is written after the routine runs, so each
    /// routine still sees the previous state; setStopDragState relies on this to tell a tap from a
    /// real drag.
    /// </summary>
    public void setState(State newState)
    {
        
        switch (newState)
        {
            case State.startDrag:
                if (active || UI.state == UI.State.editor)
                {
                    setStartDragState();
                    state = newState;
                    resetStunts();
                }
                break;

            case State.drag:
                if (active || UI.state == UI.State.editor)
                {
                    setDragState();
                    state = newState;
                }
                break;

            case State.stopDrag:
                if (active || UI.state == UI.State.editor)
                {
                    setStopDragState();
                    state = newState;
                }
                break;

            case State.startDrive:
                if (active)
                {
                    setStartDriveState();
                    state = newState;
                }
                break;

            case State.drive:
                if (active)
                {
                    setDriveState();
                    state = newState;
                }
                break;

            case State.stopDrive:
                setStopDriveState();
                state = newState;
                break;
        }
    }

    /// <summary>
    /// Freezes the car for dragging. In level mode outside a grabber or lift it zeroes motion and
    /// rotation, makes the body static, moves it to the vehicleDrag layer, enables the distance
    /// joints and hides stars; a grabbed car is released instead. Water and lift states are ended
    /// in both modes.
    /// </summary>
    public void setStartDragState()
    {
        stopShake();
        resetWaterList();
        stopIdleShake();
        airtimeEnable = false;
        isOutsideScene = false;

        if (UI.state == UI.State.level)
        {
            if (fxState != FXState.grabber && fxState != FXState.lift)
            {
                body.gravityScale = defaultGravityScale;
                body.angularVelocity = 0;
                driver.setState(Driver.State.normal);
               
                // The physics wheels leave the vehicle's hierarchy during the drag;
                // setStopDragState makes them children again.
                frontWheel.transform.SetParent(this.transform.parent.transform);
                rearWheel.transform.SetParent(this.transform.parent.transform);

				this.frontWheelJoint.useMotor = false;
                this.frontWheelJoint.connectedBody.velocity = new Vector2(0, 0);

                this.rearWheelJoint.useMotor = false;
                this.rearWheelJoint.connectedBody.velocity = new Vector2(0, 0);

                this.setWheelSpriteToDefaultPosition();

                Quaternion newRot = Quaternion.Euler(0, 0, 0);
                this.transform.rotation = newRot;

                stopMotor();

                body.velocity = Vector2.zero;

                deactivatePhysics(this.transform);
                toggleLayer(this.transform.parent.transform, "vehicleDrag");

                // Stars become collectable again in setStopDragState or on the next accepted
                // landing.
                Main.grid.toggleStarAvailability(false);

                toggleDistanceJoint(true);

                if (this.fxState != VehicleBase.FXState.balloon && this.soundEngine)
                {
                    this.soundEngine.setState(VehicleSoundEngine.State.idle);
                }


            }
            else if (fxState == FXState.grabber)
            {
                this.exitGrabber();
            }
        }
        else // editor
        {
            rearWheelSprite.disableTrail();
            rearWheelSprite.toggleFlyingTrail(false);

            if (fxState == FXState.grabber)
            {
                removeFromGrabber();
                grabber = null;
                setFXState(FXState.none);
            }
        }
	
		// In level mode the branch above has already restored gravity, so only the editor needs it
		// reset here after the negative water gravity.
		if(fxState == FXState.water)
		{
			if(soundEngine)
			{
				soundEngine.setState(VehicleSoundEngine.State.stopDive);
			}

			waterBlocks.Clear();
			setFXState(FXState.none);

			if (UI.state == UI.State.editor)
			{
				body.gravityScale = defaultGravityScale;
			}
		}

        if (soundEngine)
		{
			soundEngine.stopDriveSounds();
			soundEngine.stopJumpSounds();
        }

        removeFromLift();
    }

    /// <summary>
    /// Moves the car to the touch point. In the editor with more than one vehicle, a bottom edge 3
    /// units below the bottom collider marks the car for deletion and fades its sprites (except
    /// those named "shadow") to half alpha: with the collider at 0 and the bottom marker at -2, a
    /// car at y -1.5 puts its bottom at -3.5 and is marked.
    /// </summary>
    public void setDragState()
    {
        this.transform.position = currentTouchPos;
        if (UI.state == UI.State.editor)
        {
            this.setWheelSpriteToDefaultPosition();

            if (Vehicles.vehicles.Count > 1)
            {
                if (this.transform.position.y + bottom.localPosition.y <= Main.touchManager.bottomCollider.transform.position.y - 3f)
                {
                    hideCharacter();
                    isOutsideScene = true;

                    foreach (GameObject r in rendererList)
					{
                        if (r.name != "shadow")
						{
							// A duration of 0 applies the alpha at once.
							LeanTween.alpha(r, 0.5f, 0);
						}
                    }
                }
                else
                {
                    if (Main.touchManager.activeVehicle == this.wheelVehicle)
                        showCharacter();
                    isOutsideScene = false;
                    foreach (GameObject r in rendererList)
                    {
                        if (r.name != "shadow")
						{
							LeanTween.alpha(r, 1, 0);
						}
                    }
                }
            }
        }

        this.syncWheels();
    }

    /// <summary>
    /// Ends a drag. In level mode, a release without an intermediate drag state flips the car
    /// upright; otherwise physics returns on the landVehicle layer. A car whose bottom ended at or
    /// below the bottom collider is lifted above it, a car still marked outside the scene is
    /// deleted, and the result is clamped inside the camera borders.
    /// </summary>
    public void setStopDragState()
    {
        this.endlessDriveEnable = false;

        if (UI.state == UI.State.level) 
        {
            if (state != State.drag)
			{
                flipBack();
			}
			else
			{
                this.activatePhysics(this.transform);
                this.toggleLayer(this.transform.parent.transform, "landVehicle");
			}

            this.frontWheel.transform.SetParent(this.transform);
            this.rearWheel.transform.SetParent(this.transform);

            this.toggleDistanceJoint(false);
        }

        // Height that puts the bottom marker 0.5 above the bottom collider: with the collider at 0
        // and the bottom marker at -2 this gives 2.5.
        float bottomYPos = Main.touchManager.bottomCollider.transform.position.y + Mathf.Abs(bottom.localPosition.y) + 0.5f;

		if (this.transform.position.y + bottom.localPosition.y <= Main.touchManager.bottomCollider.transform.position.y)
        {
            //level mode
            if (UI.state == UI.State.level)
            {
                this.transform.position = new Vector3(this.transform.position.x, bottomYPos, this.transform.position.z);
            }
            else
            {
                //first and firstInGrid
                if (Vehicles.vehicles.Count <= 1)
				{
					this.transform.position = new Vector3(this.transform.position.x, bottomYPos, this.transform.position.z);
				}
                else
                {
                    if (!this.isOutsideScene)
                    {
                        this.transform.position = new Vector3(this.transform.position.x, bottomYPos, this.transform.position.z);

						if (Main.touchManager.activeVehicle == this.wheelVehicle)
							showCharacter();
						else
							hideCharacter();

						isOutsideScene = false;
                        foreach (GameObject r in rendererList)
						{
                            if (r.name != "shadow")
							{
								LeanTween.alpha(r, 1, 0);
							}
                        }
                    }
                }
            }
           
			Main.grid.toggleStarAvailability(true);

        }
     

        if (isOutsideScene) // delete car
        {
            setAlphaDeletFX();

            // Runs after the lift-back branch, so only a car still flagged outside the scene is
            // removed.
            Vehicles.deleteVehicle(this.wheelVehicle);
        }

        checkPosition();
    }

    /// <summary>
    /// Plays the delete sound and spawns a particle under the grandparent transform at the car's
    /// position.
    /// </summary>
    public void setAlphaDeletFX()
    {
        
        SoundFX.playSound("editor_delete");
        ToolPanelUtils.addParticle(transform.parent.transform.parent.transform, transform.position);
    }

    /// <summary>
    /// Starts driving. In water nothing here runs except the horse wheel unfreeze; a grabbed car is
    /// released. Otherwise the center of mass is mirrored for the facing, the wheels spin freely
    /// with motors on, an upside-down car is flipped, and on the ground the rotation is stabilised.
    /// The accelerate pose and drive sound apply outside balloon and salto, and for a horse only on
    /// the ground.
    /// </summary>
    public void setStartDriveState()
    {
        if (fxState != FXState.water)
		{
			if (fxState != FXState.grabber)
			{
				this.setCenterOffMass();
				stopFire();

				setWheelAngularDrag(0);

				enableMotor(true);

				if (isOnTop)
					flipBack();

				if (element == Element.ground)
				{
                    playAccelerate();
					stabilizeRotation();
				}

				if (fxState != FXState.balloon && fxState != FXState.salto)
				{
					if (!horse || element == Element.ground)
					{
						driver.setState(Driver.State.accelerate);

						if (soundEngine)
						{
							soundEngine.setState(VehicleSoundEngine.State.drive);
						}

						setAngularDrag(this.defaultAngularDrag);

						// Scheduled on the car itself rather than tweenTrigger, so turnOffMotor's
						// cancel does not stop it.
						LeanTween.delayedCall(this.gameObject, 0.5f, resetAcceleration);
					}
				}
			}
			else
			{
                exitGrabber();
			}

			// Each new press during a loop zeroes the spin and applies a weaker torque again.
			if (fxState == FXState.salto)
			{
				setRestartSaltoState();
			}
		}

        if (horse)
        {
            this.frontWheelSprite.body.freezeRotation = false;
            this.rearWheelSprite.body.freezeRotation = false;
        }
    }

    /// <summary>
    /// Avoids setting the driver to the same state twice.
    /// </summary>
    private void resetAcceleration()
    {
        if(driver.state != Driver.State.resetAcceleration)
            driver.setState(Driver.State.resetAcceleration);
    }

    /// <summary>
    /// Called repeatedly while the input is held. When the facing matches, each call steps
    /// currentSpeed by acceleration toward the facing's sign; a speed still on the other sign is
    /// tripled after the step. Facing right from 0 with acceleration 5 gives -5, -10 and so on
    /// until -50 is reached. A facing change stops, turns and restarts the drive.
    /// </summary>
    public void setDriveState()
    {
		if (fxState != FXState.grabber && fxState != FXState.water)
		{
			if (this.newDirection == this.direction)
			{
				if (fxState != FXState.balloon && fxState != FXState.salto)
				{
					float speedincrease = 1;

					if (this.direction == "right")
					{

						if (this.currentSpeed > 0)
							speedincrease = 3;

						this.currentSpeed = this.currentSpeed - acceleration;
					}
					else
					{
						if (this.currentSpeed < 0)
							speedincrease = 3;

						this.currentSpeed = this.currentSpeed + acceleration;
					}

					this.currentSpeed = this.currentSpeed * speedincrease;


					// The clamp sets the sign from the facing, not from the current value.
					if (Mathf.Abs(this.currentSpeed) > maxSpeed)
					{
						if (this.direction == "right")
						{
							this.currentSpeed = -maxSpeed;
						}
						else
						{
							this.currentSpeed = maxSpeed;
						}
					}

					this.setMotorSpeed();
				}
			}
			else
			{
				if (endlessDriveEnable == false)
				{
                    // Turning only happens with a single touch, so a second finger does not flip
                    // the car.
                    if (TouchManager.inputLength == 1)
					{
						this.setStopDriveState();
						this.direction = this.newDirection;
						this.setState(VehicleBase.State.startDrive);
						flipDirection();
					}

				}
			}
		}

        // These run on every drive update regardless of the branch above: balloons keep pushing, a
        // loop records its start angle, and water steers the dive.
        if (fxState == FXState.balloon)
        {
            moveBalloons();
        }

		if (fxState == FXState.salto)
		{
			setSaltoState();
		}

		if (fxState == FXState.water)
		{
			dive();
		}
    }

    /// <summary>
    /// Stops the motor unless in water. The driver resets its pose unless it is in a cloud, salto
    /// or jump pose, or the sound engine is flying or missing; the decelerate sound plays outside
    /// balloon and grabber.
    /// </summary>
    public void setStopDriveState()
    {
		if (fxState != FXState.water)
		{
            turnOffMotor ();

			if (driver.state != Driver.State.cloud
				&& driver.state != Driver.State.salto
				&& driver.state != Driver.State.jump
                && soundEngine && soundEngine.state != VehicleSoundEngine.State.flying)
			{
				driver.setState(Driver.State.resetAcceleration);
			}

			if (fxState != FXState.balloon && fxState != FXState.grabber)
			{
				if (soundEngine)
				{
					soundEngine.setState(VehicleSoundEngine.State.deccelerate);
				}
			}


			if (fxState == FXState.salto)
			{
				setStopSaltoState();
			}
		}

        if (horse)
        {
            this.frontWheelSprite.body.freezeRotation = true;
            this.rearWheelSprite.body.freezeRotation = true;
        }
    }

	/// <summary>
	/// Starts a loop: pending tweens are cancelled, loop tracking is reset, and an upward force of
	/// gravityScale × mass × 6 × |vx| is added; with gravity 10, mass 2 and vx 20 that is 2400.
	/// </summary>
	public void setStartSaltoState()
	{
		LeanTween.cancel(tweenTrigger);
		startRotation = -1000;
		saltoCounter = 0;
		passedHalfSalto = false;
		body.AddTorque(0);

		float additionalForce = body.gravityScale * body.mass * (Mathf.Abs(body.velocity.x) * 6);
		body.AddForce(new Vector2(0, additionalForce));

		setAngularDrag(defaultAngularDrag);
		setSaltoTorque(true);

		if (soundEngine)
		{
			soundEngine.setState(VehicleSoundEngine.State.flying);
        }

        jumpStartTime = Time.time;


    }

	/// <summary>
	/// Torque is gravityScale × mass × |vx| × 8 on the first push and × 4 on restarts, negated when
	/// facing left; with gravity 10, mass 2 and vx 20 that gives 3200 and 1600.
	/// </summary>
	void setSaltoTorque(bool initial)
	{
		float multiplier = Mathf.Abs( body.velocity.x) * 8;
		if (!initial)
			multiplier = Mathf.Abs(body.velocity.x)*4;

		float strength = body.gravityScale * body.mass * multiplier;

		if (direction == "left")
			strength = -strength;

		body.AddTorque(strength);

	}

	/// <summary>
	/// Zeroing the spin first means the restart torque replaces the current rotation instead of
	/// adding to it.
	/// </summary>
	public void setRestartSaltoState()
	{
		LeanTween.cancel(tweenTrigger);
		body.angularVelocity = 0;
		setSaltoTorque(false);

	}

    /// <summary>
    /// Records the starting angle only on the first drive update of a loop; the -1000 value from
    /// setStartSaltoState marks it as not yet set.
    /// </summary>
    public void setSaltoState()
	{
		if (startRotation <= -1000)
		{
			startRotation = this.transform.rotation.eulerAngles.z;
		}


	}

	public void setStopSaltoState()
	{
		turnOffMotor();
	}

	/// <summary>
	/// Called by Update for each full rotation: the first loop of a jump counts 5 stars and each
	/// further one 1, with saltoCounter reset by setStartSaltoState.
	/// </summary>
	public void onSaltoComplete()
	{
		if (soundEngine)
		{
			soundEngine.setFXState(VehicleSoundEngine.FXState.looping);
		}

        driver.setState(Driver.State.salto);

		// The pooled particle is placed at the car's local position under the same parent, so both
		// share a coordinate space.
		GameObject go = Instances.getItem("stuntParticle");
		go.transform.SetParent(this.transform.parent);
		go.transform.localPosition = this.transform.localPosition;

		StartParticles particles = go.GetComponent<StartParticles>();

		saltoCounter++;
		particles.init();

        if (saltoCounter == 1)
        {
            StarCounter.countStars(5, false);
        }
        else
        {
            StarCounter.countStars(1, false);
        }
    }

	/// <summary>
	/// Stops any spin when a looping car enters water.
	/// </summary>
	void resetSaltoProps()
	{
		body.AddTorque(0);
		body.angularVelocity = 0;
	}

    /// <summary>
    /// Balloons carry the car: free rotation, the airVehicle layer, no exhaust and no motor.
    /// </summary>
    public void setBalloonState()
    {
      
        setAngularDrag(0);
       
        if (soundEngine)
        {
            soundEngine.setState(VehicleSoundEngine.State.ballon);

        }

        toggleLayer(transform.parent.transform, "airVehicle");

        setExhaust(false);
        turnOffMotor();
    }

    /// <summary>
    /// Each balloon gets a fixed push of 35, negated when facing left.
    /// </summary>
    public void moveBalloons()
    {
		float moveSpeed = 35;

        if (direction == "left")
            moveSpeed = -moveSpeed;

        foreach (Balloons b in balloonList)
        {
            b.moveBallons(moveSpeed);
        }
    }

    public void addBalloons(Balloons balloons)
    {
        if (!balloonList.Contains(balloons))
        {
            balloonList.Add(balloons);
        }
    }

    /// <summary>
    /// Removing the last balloon drops the car into free flight: the air timer restarts, the wheel
    /// vehicle is notified, the flying and jump sounds play and the airtime counter may start
    /// again. The exhaust is turned on after every removal, even while balloons remain.
    /// </summary>
    public void removeBalloons(Balloons balloons)
    {
        if (balloonList.Contains(balloons))
        {
            balloonList.Remove(balloons);
        }

        if (balloonList.Count <= 0)
        {
            jumpStartTime = Time.time;

            wheelVehicle.setRemoveFromBalloons();

            if (soundEngine)
            {
                soundEngine.setState(VehicleSoundEngine.State.flying);
                soundEngine.playCarJumpUp();
            }

            setFXState(FXState.none);

            airtimeEnable = true;
        }

        setExhaust(true);
    }

    /// <summary>
    /// Holds the car in the grabber: no gravity, mass 1, upright, motor off and distance joints on
    /// so the wheels stay in place.
    /// </summary>
    public void setGrabberState()
    {
        body.gravityScale = 0;
        body.mass = 1;

        this.toggleLayer(transform.parent.transform, "VehicleGrabber");
        setExhaust(false);

        Quaternion newRot = Quaternion.Euler(0, 0, 0);
        this.transform.rotation = newRot;

        toggleDistanceJoint(true);
        turnOffMotor();

        if (soundEngine)
        {
            soundEngine.setState(VehicleSoundEngine.State.idle);
        }
    }

    /// <summary>
    /// The car is set to air before leaving the grabber so the next wheel contact counts as a
    /// landing.
    /// </summary>
    public void exitGrabber()
    {
        this.setElement(VehicleBase.Element.air);

        removeFromGrabber();

		if (soundEngine)
		{
			soundEngine.setState(VehicleSoundEngine.State.flying);
			soundEngine.playCarJumpUp();
		}

        airtimeEnable = true;
        jumpStartTime = Time.time;

        this.setFXState(VehicleBase.FXState.none);
    }

    /// <summary>
    /// Restores gravity and mass, lets the grabber drop the car, returns it to the landVehicle
    /// layer and clears the grabber state.
    /// </summary>
    public void removeFromGrabber()
    {
        body.gravityScale = defaultGravityScale;
        body.mass = defaultMass;

        if(grabber)
            grabber.throwAway();

        toggleDistanceJoint(false);
        this.toggleLayer(this.transform.parent.transform, "landVehicle");

        this.setFXState(VehicleBase.FXState.none);
    }

    /// <summary>
    /// Editor release: useAutoMass lets Unity compute mass from the colliders instead of restoring
    /// defaultMass, and the car is placed at the grabber's stored position before the grabber is
    /// deactivated.
    /// </summary>
    public void exitGrabberInEditMode(Grabber grabber)
    {
        Quaternion newRot = Quaternion.Euler(0, 0, 0);
        this.transform.rotation = newRot;
        body.AddTorque(0);
        body.gravityScale = defaultGravityScale;
        body.useAutoMass = true;

        toggleDistanceJoint(false);
        this.toggleLayer(this.transform.parent.transform, "landVehicle");
        this.transform.position = grabber.wheelVehiclePosition;

        this.setElement(Element.air);
        this.setFXState(VehicleBase.FXState.none);

        grabber.deactivateGrabber();
    }

	/// <summary>
	/// Landing outside water restores the default angular drag, cancels every tween on
	/// tweenTrigger, re-enables stars and picks the idle or drive sound from the current input
	/// state. Stunts and jump sounds are handled even in water.
	/// </summary>
	public void setGroundState()
	{
		if (fxState != FXState.water)
		{
			setAngularDrag(this.defaultAngularDrag);

            LeanTween.cancel(tweenTrigger); //stop delayed orientatinReset
            Main.grid.toggleStarAvailability(true);


            if (soundEngine)
			{

				if (state == State.stopDrive)
				{
					soundEngine.setState(VehicleSoundEngine.State.idle);
				}
				else if (state == State.drive)
				{
					soundEngine.setState(VehicleSoundEngine.State.drive);
				}

            }
            airtimeEnable = true;
        }

        // resetStunts runs by name 0.25 seconds later and only clears the combo if the last stunt
        // is more than 0.5 seconds old.
        if (stunts.Count > 0)
        {
            this.Invoke("resetStunts", 0.25f);
        }

        //stop Sound
        if (soundEngine)
        {
            soundEngine.stopJumpSounds();
        }
    }

	/// <summary>
	/// Take-off outside water. A plain car starts the air timer and the flying sound and cancels
	/// pending tweens unless looping; balloon and horse cars only get the flying sound, and a horse
	/// is then silenced, which overrides that sound.
	/// </summary>
	public void setAirState()
	{
        if (fxState != FXState.water)
		{
            if (fxState != FXState.balloon && !horse)
			{
                if (fxState != FXState.salto)
                {
                    LeanTween.cancel(tweenTrigger);
                }

                jumpStartTime = Time.time;

                startFlyingSound();
            }
            else if ( soundEngine )
            {
                soundEngine.setState(VehicleSoundEngine.State.flying);
            }

			if (fxState != FXState.balloon)
			{
				jumpStartTime = Time.time;
			}

			if (horse && soundEngine)
			{
				soundEngine.setState(VehicleSoundEngine.State.silence);
			}
        }
	}

    /// <summary>
    /// The later call wins, so a car lifting off while driving ends with the jump sound.
    /// </summary>
    public void startFlyingSound()
    {
        if (soundEngine)
        {
            soundEngine.setState(VehicleSoundEngine.State.flying);
        }

        if (state == State.drive && soundEngine)
            soundEngine.setState(VehicleSoundEngine.State.jump);
    }

	/// <summary>
	/// A roof contact counts only for a tilt strictly between 90 and 250 degrees: 180 sets the car
	/// on its top, while 60 or 300 are ignored. Dragging and water skip this.
	/// </summary>
	public void setTopContact()
	{
		if (state != State.drag && fxState != VehicleBase.FXState.water)
		{
			if (this.transform.eulerAngles.z < 250)
			{
				if (this.transform.eulerAngles.z > 90)
				{
					this.isOnTop = true;
					driver.setState(Driver.State.top);
					LeanTween.cancel(tweenTrigger); //stop delayed orientatinReset
					this.body.angularVelocity = 0;

					startFire();

					if (soundEngine)
					{
						soundEngine.setState(VehicleSoundEngine.State.idle);
					}

                    SoundFX.playSound("top");
				}
			}
		}
	}

	public void exitTopContact()
	{
		this.isOnTop = false;
		stopFire();
	}

	/// <summary>
	/// Any earlier fire is removed first so at most one fire particle exists; it is placed at the
	/// Eye marker and follows the car.
	/// </summary>
	void startFire()
	{
		this.stopFire();

		fireParticle = Instances.getItem("CarFire");

        if (fireParticle)
        {
            DisposableParticle particle = fireParticle.transform.GetComponent<DisposableParticle>();

            if (particle)
                particle.init(this.eye.localPosition, this.transform, false);
        }


    }
    
    /// <summary>
    /// The fire object is destroyed rather than returned to the pool.
    /// </summary>
    void stopFire()
    {
        if (fireParticle)
        {

            Destroy(fireParticle);
            fireParticle = null;

        }
    }

	public void setCloudState()
    {
        driver.setState(Driver.State.cloud);
        StarCounter.countStars(1, false);
    }

    /// <summary>
    /// Hands the car to the lift: motor stopped, velocity zero, body kinematic then static,
    /// colliders off, sprite wheel bodies out of simulation, rotation upright.
    /// </summary>
    public void setLiftState()
    {
        stopMotor();

        body.velocity = new Vector2(0, 0);

        body.isKinematic = true;

        deactivatePhysics(this.transform);

        this.frontWheelSprite.body.simulated = false;
        this.rearWheelSprite.body.simulated = false;

        Quaternion newRot = Quaternion.Euler(0, 0, 0);
        this.transform.rotation = newRot;
    }

    /// <summary>
    /// Reverses setLiftState and turns an ongoing drive into a stop.
    /// </summary>
    public void exitLift()
    {
        
        this.frontWheelSprite.body.simulated = true;
        this.rearWheelSprite.body.simulated = true;
        setFXState(FXState.none);

        body.gravityScale = defaultGravityScale;

        this.activatePhysics(this.transform);

        if (state == State.drive)
        {
            this.setState(State.stopDrive);
            
        }
    }

    /// <summary>
    /// Does nothing when the car is neither in the lift state nor linked to a lift; otherwise it
    /// leaves the state and tells the lift to let go.
    /// </summary>
    void removeFromLift()
    {
        if (fxState == FXState.lift)
        {
            exitLift();
        }

        if (lift)
        {
            lift.setExitState();
            lift = null;
        }
    }

    /// <summary>
    /// The water state is requested only when the list was empty before this block, so overlapping
    /// blocks do not restart it; setFXState still refuses it during grabber or balloon, though the
    /// block is recorded anyway. Duplicates are ignored.
    /// </summary>
    public void AddWaterBlock(WaterBlockCollider waterBlock)
    {
        if (waterBlocks.Count <= 0)
        {
            if (fxState == FXState.salto)
            {
                resetSaltoProps();
            }

            setFXState(FXState.water);
        }

        if (!waterBlocks.Contains(waterBlock))
        {
            waterBlocks.Add(waterBlock);
        }
    }

    /// <summary>
    /// The state is cleared before startExitWater because exitWater only acts when fxState is no
    /// longer water.
    /// </summary>
    public void removeWaterBlock(WaterBlockCollider waterBlock)
    {
        if (waterBlocks.Contains(waterBlock))
        {
            waterBlocks.Remove(waterBlock);
        }

        if (waterBlocks.Count <= 0)
        {
            setFXState(FXState.none);
            
            startExitWater();
        }
    }

    public void resetWaterList()
    {
        waterBlocks.Clear();

        if (bubbles)
        {
            bubbles.deleteItem();
        }
    }

    /// <summary>
    /// Runs exitWater through a zero-delay call on tweenTrigger after cancelling earlier ones, so
    /// only one exit is pending.
    /// </summary>
    public void startExitWater()
    {
        LeanTween.cancel(tweenTrigger);
        LeanTween.delayedCall(tweenTrigger, 0, exitWater);

        resetWaterList();
    }

    /// <summary>
    /// Checks the state again when it runs, so re-entering water before then leaves the car in
    /// water. Otherwise it clears motion, restores gravity, replays splashes, restores the trail
    /// and exhaust (not for a horse) and removes the bubbles.
    /// </summary>
    public void exitWater()
    {

        LeanTween.cancel(tweenTrigger);
        if (fxState != FXState.water)
        {
            if (soundEngine)
            {
                soundEngine.setState(VehicleSoundEngine.State.stopDive);

                // The drive sound replaces the dive-stop sound if the pointer is still held.
                if(TouchManager.mouseIsDown)
                    soundEngine.setState(VehicleSoundEngine.State.drive);
            }

            driver.setState(Driver.State.normal);

            frontWheelSprite.playWatersplashAnim();
            currentSpeed = 0;
            body.velocity = Vector2.zero;
            body.gravityScale = defaultGravityScale;
            body.angularVelocity = 0;

            rearWheelSprite.playWatersplashAnim();
            rearWheelSprite.enableTrail();

            if (!horse)
            {
                setExhaust(true);
            }

            toggleDistanceJoint(false);

            if (bubbles)
            {
                bubbles.deleteItem();
                bubbles = null;
            }

            jumpStartTime = Time.time;

        }
    }

    /// <summary>
    /// Slows the car into water: a slightly negative gravity scale makes it float up, velocity is
    /// quartered at once and then tweened down over one second. A velocity of (100, -40) becomes
    /// (25, -10) and then eases to (1, -0.4).
    /// </summary>
    public void setWaterState()
	{
        
        turnOffMotor();

        frontWheelSprite.playWatersplashAnim();

        body.gravityScale = -0.05f;
        reduceVelocity(new Vector2(body.velocity.x / 4, body.velocity.y / 4));
        rearWheelSprite.disableTrail();
        accelerateParticle.Stop();
        setExhaust(false);

        // The tween starts from the already quartered velocity because body.velocity was set just
        // above.
        LeanTween.value( this.gameObject,body.velocity, body.velocity / 25, 1).setOnUpdateVector2(reduceVelocity );

        LeanTween.cancel(tweenTrigger);
        LeanTween.delayedCall(tweenTrigger, 0.2f,playWaterParticle);

        if (soundEngine)
        {
            soundEngine.setState(VehicleSoundEngine.State.dive);
        }

        if(bubbles)
        {
            bubbles.deleteItem();
        }

        // A new bubble particle is attached at the bottom marker, after any previous one was
        // removed.
        GameObject go = Instances.getItem("Bubbles");
        bubbles = go.transform.GetComponent<DisposableParticle>();

        if (bubbles)
        {
            bubbles.init(new Vector3 (0, bottom.localPosition.y, 0), this.transform, false);
        }

        toggleDistanceJoint(true);
    }

    void reduceVelocity(Vector2 val)
    {
        body.velocity = val;

    }

    void playWaterParticle()
    {
        frontWheelSprite.playWatersplashAnim();
    }

    /// <summary>
    /// Called by setDriveState while in water: the car turns to face the pointer and is pushed 450
    /// toward it on each axis, so a touch above and to the left gives (-450, 450).
    /// </summary>
    public void dive()
    {

        if (direction == "right")
        {
            if (Utils.getTouchPos(Input.mousePosition).x < this.transform.position.x)
            {
                direction = "left";
                flipDirection();
                this.transform.rotation = Quaternion.Euler(0, 0, 0);
            }
        }

        if (direction == "left")
        {
            if (Utils.getTouchPos(Input.mousePosition).x > this.transform.position.x)
            {
                direction = "right";
                flipDirection();
                this.transform.rotation = Quaternion.Euler(0, 0, 0);
            }
        }

        float xForce = 0;
        float yForce = 0;

        xForce = 450;

        if (direction == "left")
            xForce = -xForce;


        yForce = 450;

        if (Utils.getTouchPos(Input.mousePosition).y < this.transform.position.y)
            yForce = -yForce;


        body.AddForce(new Vector2(xForce, yForce));

    }

    /// <summary>
    /// Takes the car into a curve: airtime reset, sprites and trail hidden, a 0.2 second move to
    /// the curve target raised by the bottom depth, physics off and endless drive on.
    /// </summary>
    public void setCruveState()
    {
        if (airtimeCounter)
        {
            airtimeCounter.reset();
            airtimeCounter = null;
        }

        jumpStartTime = Time.time;

        toggleSpriteVisibility(false);
        this.flyingTrail.Clear();
        this.toggleFlyingTrail(false);

        Vector3 targetPos = new Vector3(curve.traget.position.x, curve.traget.position.y + Mathf.Abs(bottom.localPosition.y), this.transform.position.z);
        LeanTween.move(gameObject, targetPos, 0.2f);
            
        endlessDriveEnable = true;
        body.velocity = new Vector2(0, 0);
        this.deactivatePhysics(this.transform);

        Quaternion newRot = Quaternion.Euler(0, 0, 0);
        this.transform.rotation = newRot;
        body.angularVelocity = 0;
    }

    /// <summary>
    /// Leaves the curve with a horizontal push of xForce. The facing is reversed when the curve's
    /// direction equals the current facing, then sprites return, the wheel sprites are synced and
    /// endless drive follows the pointer.
    /// </summary>
    public void ejectCurve(float xForce)
    {


        if (airtimeCounter) {
            airtimeCounter.reset();
            airtimeCounter = null;
        }

        jumpStartTime = Time.time;

        this.flyingTrail.Clear();
        setFXState(FXState.none);
        gameObject.SetActive(true);
        this.activatePhysics(this.transform);

        body.velocity = new Vector2(0, 0);
        body.AddForce(new Vector2(xForce, 0));

        if (curve.direction == Curve.Direction.left && direction == "left")
        {
            direction = "right";
            flipDirection();
        }

        if (curve.direction == Curve.Direction.right && direction == "right")
        {
            direction = "left";
            flipDirection();
        }

        toggleSpriteVisibility(true);

        this.syncWheels();

        startDriveEndless();
        if (soundEngine)
        {
            soundEngine.ejectCurve();
        }
    }

    /// <summary>
    /// Endless drive stays on only while the pointer is down, so a release during the curve leaves
    /// normal drive control.
    /// </summary>
    public void startDriveEndless()
    {
        if (TouchManager.mouseIsDown)
        {
            endlessDriveEnable = true;
        }
        else
        {
            endlessDriveEnable = false;
        }

        flyingTrail.Clear();
        toggleFlyingTrail(false);
        playAccelerate();

        stabilizeRotation();


    }

    /// <summary>
    /// Objects with a MeshRenderer only have the renderer switched, others are activated or
    /// deactivated; the driver and any horse skeleton follow.
    /// </summary>
    void toggleSpriteVisibility(bool visible)
    {
        foreach (GameObject r in rendererList)
        {
            MeshRenderer mr = r.GetComponent<MeshRenderer>();
            if (mr)
                mr.enabled = visible;
            else
                r.SetActive(visible);
        }

        driver.gameObject.SetActive(visible);

        if (horse)
            horse.skeletonAnimation.gameObject.SetActive(visible);
    }


    /// <summary>
    /// Covers direct children only, leaving sound engines and both sprite wheels untouched.
    /// </summary>
    void toggleVisibility(bool visible)
    {
        foreach (Transform t in transform)
        {
            VehicleSoundEngine soundEngine = t.GetComponent<VehicleSoundEngine>();

            if (!soundEngine && t.gameObject != frontWheelSprite.gameObject && t.gameObject != rearWheelSprite.gameObject)
            {
                t.gameObject.SetActive(visible);
            }
        }
    }

    /// <summary>
    /// Deactivates the whole object after stopping it, so its Update and physics stop until a
    /// tunnel exit reactivates it.
    /// </summary>
    public void setTunnelState()
    {
        jumpStartTime = Time.time;

        deactivatePhysics(this.transform);
        this.body.velocity = new Vector2(0, 0);
        this.frontWheelSprite.body.velocity = new Vector2(0, 0);
        this.rearWheelSprite.body.velocity = new Vector2(0, 0);
        this.stopMotor();
        this.gameObject.SetActive(false);

        if (soundEngine)
        {
            soundEngine.setState(VehicleSoundEngine.State.silence);
        }
    }

    /// <summary>
    /// The push is applied in the car's local frame: (-50000, 25000) when dir is "right", (50000,
    /// 25000) otherwise.
    /// </summary>
    public void rejectFromTunnel(string dir)
    {
        jumpStartTime = Time.time;

        setFXState(FXState.none);
        gameObject.SetActive(true);
        this.activatePhysics(this.transform);

        this.body.velocity = new Vector2(0, 0);
        this.frontWheelSprite.body.velocity = new Vector2(0, 0);
        this.rearWheelSprite.body.velocity = new Vector2(0, 0);


        Vector2 force = new Vector2(0, 0);

        if (dir == "right")
        {
            force = new Vector2(-50000, 25000);
        }
        else
        {
            force = new Vector2(50000, 25000);
        }


        if (soundEngine)
        {
			if (state != State.drive)
			{
				soundEngine.setState(VehicleSoundEngine.State.idle);
			}
			else
			{
				soundEngine.setState(VehicleSoundEngine.State.start);
			}
        }

        if (bluelamp)
        {
            bluelamp.start();
        }

        body.AddRelativeForce(force, ForceMode2D.Force);
    }

    /// <summary>
    /// Places the car upright at carPos and pushes it out with gravityScale × mass × 300 sideways
    /// and × 150 upward; with gravity 10 and mass 2 that is (6000, 3000), with x negated for
    /// "left".
    /// </summary>
    public void ejectFromTunnel(Vector3 carPos, string dir)
    {
        jumpStartTime = Time.time;

        setFXState(FXState.none);
        this.transform.position = carPos;
        this.gameObject.SetActive(true);
        this.setWheelToDefaultPosition();

        Quaternion newRot = Quaternion.Euler(0, 0, 0);
        this.transform.rotation = newRot;

        this.activatePhysics(this.transform);

        float x = body.gravityScale * body.mass * 300;
        float y = body.gravityScale * body.mass * 150;

        if (dir == "left")
            x = -x;

		if (soundEngine)
		{
			if (state != State.drive)
			{
				soundEngine.setState(VehicleSoundEngine.State.idle);
			}
			else
			{
				soundEngine.setState(VehicleSoundEngine.State.jump);
			}
		}

        if (bluelamp)
        {
            bluelamp.start();
        }

        body.AddForce(new Vector2(x, y), ForceMode2D.Force);
    }

    /// <summary>
    /// Only writes to the debug label when an object named "DebugLabel" is in the scene.
    /// </summary>
    void displayStates()
    {
        if(GameObject.Find("DebugLabel"))
        {

            DebugLabel.setLabel("Elemnt:      " + this.element + "\n");
            DebugLabel.addLabel("VerticalDir: " + this.verticalDirection + "\n");
            DebugLabel.addLabel("FXState:     " + this.fxState + "\n");

        }
    }

    /// <summary>
    /// Keeps the car 3 units beyond its half size inside the left, right and top camera borders:
    /// with the left border at 0 and a half width of 4, x = 2 becomes 7. The bottom is not clamped
    /// here.
    /// </summary>
    void checkPosition()
    {

        float leftBorderCamPos = CameraController.instance.leftBorder.transform.position.x;
        float rightBorderCamPos = CameraController.instance.rightBorder.transform.position.x;
        float topBorderCamPos = CameraController.instance.topBorder.transform.position.y;

        float vehicleWidth = vehicleTrigger.GetComponent<Collider2D>().bounds.size.x / 2;
        float vehicleHeight = vehicleTrigger.GetComponent<Collider2D>().bounds.size.y / 2;

        Vector3 pos = this.transform.position;
        if (this.transform.position.x < leftBorderCamPos + vehicleWidth)
            pos.x = leftBorderCamPos + vehicleWidth + 3;

        if (this.transform.position.x > rightBorderCamPos - vehicleWidth)
            pos.x = rightBorderCamPos - vehicleWidth - 3;

        if (this.transform.position.y > topBorderCamPos - vehicleHeight)
            pos.y = topBorderCamPos - vehicleHeight - 3;

        this.transform.position = pos;
    }

    #endregion

    #region UPDATE


	
	/// <summary>
	/// Level-mode per-frame work for every car, then loop, airtime, element and water checks for
	/// the active car only, and idle shake for any active car.
	/// </summary>
	private void Update()
    {
		if (UI.state == UI.State.level)
		{

			// Wheel sprites are synced for the active car and for any car moving faster than 0.5
			// on either axis.
			if (Main.touchManager.activeVehicle == this || (Mathf.Abs(body.velocity.x) > 0.5f || Mathf.Abs(body.velocity.y) > 0.5f))
			{
				this.syncWheels();
			}
		}

		if (Main.touchManager.activeVehicle == this && UI.state == UI.State.level)
        {
			// Loop detection runs only after setSaltoState recorded a start angle. Facing right,
			// passing between 90 and 120 degrees marks half a turn and then rising above 300
			// completes it; facing left, the half mark is between 275 and 310 and completion is
			// below 60.
			if (fxState == FXState.salto && startRotation > -1000)
			{

				if (direction == "right")
				{

					if (passedHalfSalto == false)
					{
						if (this.transform.rotation.eulerAngles.z > 90)
						{
							if (this.transform.rotation.eulerAngles.z < 120)
							{
                                passedHalfSalto = true;
							}
						}
					}

					if (passedHalfSalto == true)
					{
						if (this.transform.rotation.eulerAngles.z > 300)
						{
							passedHalfSalto = false;
							onSaltoComplete();
						}
					}
				}

				if (direction == "left")
				{
					if (passedHalfSalto == false)
					{
						if (this.transform.rotation.eulerAngles.z < 310)
						{
							if (this.transform.rotation.eulerAngles.z > 275)
							{
                                passedHalfSalto = true;
							}
						}
					}

					if (passedHalfSalto == true)
					{
						if (this.transform.rotation.eulerAngles.z < 60)
						{
							passedHalfSalto = false;
							onSaltoComplete();
						}
					}


				}

			}

            // While in the air with a counter running, a tilt between 40 and 300 degrees plays the
            // falling pose and anything else the jump pose; both facings use the same range.
            if (airtimeCounter && element == Element.air &&
				fxState != FXState.balloon && 
				fxState != FXState.water && 
				driver.state != Driver.State.salto)
			{
				if (direction == "right")
				{
					if (this.transform.rotation.eulerAngles.z < 300 && this.transform.rotation.eulerAngles.z > 40)
					{
						if (driver.state != Driver.State.fallingDown)
							driver.setState(Driver.State.fallingDown);
					}
					else
					{
						if (driver.state != Driver.State.jump)
							driver.setState(Driver.State.jump);
					}
				}

				if (direction == "left")
				{
					if (this.transform.rotation.eulerAngles.z > 40 && this.transform.rotation.eulerAngles.z < 300)
					{
						if (driver.state != Driver.State.fallingDown)
							driver.setState(Driver.State.fallingDown);
					}
					else
					{
						if (driver.state != Driver.State.jump)
							driver.setState(Driver.State.jump);
					}
				}
			}




			// An empty wheel list asks for air and any touching wheel asks for ground; setElement
			// still applies its own landing rules.
			if (wheels.Count <= 0)
			{
				if (element == Element.ground)
				{
					setElement(VehicleBase.Element.air);
				}
			}
			else
			{
				if (element == Element.air)
				{
					setElement(VehicleBase.Element.ground);
				}
			}


			//airtime counter
			if (firstGroundContact && airtimeEnable && isOnTop == false && element == Element.air && state != State.startDrag && state != State.drag && fxState != FXState.balloon && fxState != FXState.grabber && fxState != FXState.water && fxState != FXState.curve)
            {
                // The counter appears after one second in the air; its position is 4 units ahead
                // of the camera in the facing direction and 3 above the car, and it shows the time
                // since jumpStartTime.
                if (Time.time - jumpStartTime >= 1 && !airtimeCounter)
                {
                    airtimeCounter = UI.instance.airtimeCounter;
                    CharacterSoundEngine.setState(CharacterSounds.State.airtime);
                    if (driver.state != Driver.State.salto)
                        driver.setState(Driver.State.jump);
                }

                if (airtimeCounter)
                {
                    float offset = 4;
                    if (direction == "left")
                        offset = -offset;

                    Vector3 pos = new Vector3(Camera.main.transform.position.x + offset, this.transform.position.y + 3, 0);
                    float time = Time.time - jumpStartTime;
                    airtimeCounter.setTimer(pos, time);
                }
            }
            else
            {
                // Any condition failing ends the phase and restarts the timer.
                if (airtimeCounter)
                {
                    airtimeCounter.reset();
                    airtimeCounter = null;
                    jumpStartTime = Time.time;
                    
                }
            }


            //vertical direction flag
            if (element == Element.air)
            {
                // An unchanged y leaves verticalDirection as it was.
                if (this.transform.position.y > lastYPos)
                {
                    setVerticalDirection(VerticalDirection.up);
                }
                else if (this.transform.position.y < lastYPos)
                {
                    setVerticalDirection(VerticalDirection.down);
                }
                
            }


			if (fxState == FXState.water)
			{
				if (driver.state != Driver.State.normal)
				{
					driver.setState(Driver.State.normal);
				}

				// Also leaves water from here if the collider list became empty without
				// removeWaterBlock doing it.
				if (waterBlocks.Count <= 0)
				{
					startExitWater();
				}


			}



			// Stored after the comparison above so the next frame compares against this one.
			lastYPos = this.transform.position.y;

            if (soundEngine)
            {
                soundEngine.updateSettings();
            }

            if (isScreenShaking)
            {
                setShake();
            }
        }

        // Outside the level-mode block, so any active car idling on the ground with no effect and
        // both speed components below 40 starts the self-repeating shake once; any other condition
        // stops it.
        if (active && body && idleForce > 0)
        {
            if ((state == State.stopDrag || state == State.stopDrive) && element == Element.ground && fxState == FXState.none)
            {
                if (Mathf.Abs(body.velocity.x) < 40)
                {
                    if (Mathf.Abs(body.velocity.y) < 40)
                    {
                        if (!isShaking)
                        {
                            isShaking = true;
                            addIdleShake();
                        }
                    }
                }
            }
            else
            {
                if (isShaking)
                    stopIdleShake();
            }
        }
    }

	/// <summary>
	/// Schedules itself again after 0.3 seconds on the front wheel object, which is the target
	/// stopIdleShake cancels.
	/// </summary>
	private void addIdleShake()
    {
        body.AddRelativeForce(new Vector2(0, idleForce));
        LeanTween.delayedCall(frontWheel.gameObject, 0.3f, addIdleShake);
    }

    private void stopIdleShake()
    {
        isShaking = false;
        LeanTween.cancel(frontWheel.gameObject);
    }

 

    /// <summary>
    /// Needs distanceJoint2DList from setStartProps.
    /// </summary>
    public void toggleDistanceJoint(bool enable)
    {
        
        for (int i = 0; i < distanceJoint2DList.Length; ++i)
        {
            distanceJoint2DList[i].enabled = enable;
        }
    }

    /// <summary>
    /// Sets the layer on all descendants of the given transform but not on the transform itself;
    /// callers pass the car's parent, so everything under it changes.
    /// </summary>
    public void toggleLayer(Transform parentTransform, string layerName)
    {
        foreach (Transform t in parentTransform)
        {
            t.gameObject.layer = LayerMask.NameToLayer(layerName);
            toggleLayer(t, layerName);
        }
    }

    /// <summary>
    /// Moves both the physics wheels and the sprite wheels onto their markers.
    /// </summary>
    public void setWheelToDefaultPosition()
    {
        rearWheel.position = rearWheelPosition.position;
        frontWheel.position = frontWheelPosition.position;

		rearWheelSprite.transform.position = rearWheelPosition.position;
		frontWheelSprite.transform.position = frontWheelPosition.position;
    }

    /// <summary>
    /// Makes the car the editor's active car without a sound engine or physics.
    /// </summary>
    public void setActiveInEditMode()
    {
        this.toggleLayer(transform.parent.transform, "landVehicle");
        swapSortingLayer(activeLayerName);
        Main.cameraController.setTarget(transform);

        showCharacter();

        active = true;
        isHiddenByMission = false;

        Main.touchManager.setActiveVehicle(this.wheelVehicle);
    }

    /// <summary>
    /// Loads a per-vehicle prefab named "VehicleSounds/soundEngine_" plus vehicleName from
    /// Resources and parents it under a scene object named "VehicleSound", which must exist.
    /// </summary>
    void addSoundEngine()
    {
        GameObject go = Instantiate(Resources.Load("VehicleSounds/soundEngine_" + vehicleName)) as GameObject;
        go.name = "soundEngine_" + vehicleName;

        Transform parent = GameObject.Find("VehicleSound").transform;
        go.transform.SetParent(parent);
        soundEngine = go.GetComponent<VehicleSoundEngine>();
        soundEngine.wheelVehicle = wheelVehicle;
    }

    /// <summary>
    /// Destroys the engine and asks Main to unload assets no longer referenced.
    /// </summary>
    void removeSoundEngine()
    {
        if (soundEngine)
        {
            Destroy(soundEngine.gameObject);
            soundEngine = null;

            Main.unloadUnusedAssets();
        }
    }

    /// <summary>
    /// Makes this the driven car: creates the sound engine if needed, raises the car by 1 unit,
    /// restarts the air timer, and in level mode turns physics, wheel trails, exhaust (not for a
    /// horse) and the blue lamp on.
    /// </summary>
    public void setActive()
    {
        if (!soundEngine)
        {
            addSoundEngine();
        }

        this.enabled = true;
        this.toggleLayer(this.transform.parent.transform, "landVehicle");
        swapSortingLayer(activeLayerName);
        Main.cameraController.setTarget(transform);
        body.freezeRotation = false;
        showCharacter();

        active = true;
        isHiddenByMission = false;

        transform.position = new Vector3(transform.position.x, transform.position.y + 1, transform.position.z);

        if (airtimeCounter)
        {
            airtimeCounter.reset();
            airtimeCounter = null;
        }

        jumpStartTime = Time.time;

        if (UI.state == UI.State.level)
        {
            activatePhysics(transform);
            if (frontWheelSprite)
            {
                frontWheelSprite.enableTrail();
            }

            if (rearWheelSprite)
            {
                rearWheelSprite.enableTrail();
            }

            if (!horse)
            {
                setExhaust(true);
            }



            if (bluelamp)
            {
                bluelamp.start();
            }
        }

        if (soundEngine && UI.state == UI.State.level)
        {
            soundEngine.setState (VehicleSoundEngine.State.start);
        }

        body.gameObject.SetActive(true);
   
    }

    /// <summary>
    /// Hands control away: removes the sound engine, stops idle shake and fire, and resets
    /// firstGroundContact. In level mode physics stays on, so the car keeps colliding on the
    /// inactiveVehicle layer.
    /// </summary>
    public void setInactive()
    {
        if (soundEngine)
        {
            soundEngine.setState(VehicleSoundEngine.State.silence);
            removeSoundEngine();
        }

        
        stopIdleShake();
        firstGroundContact = false;
        swapSortingLayer(inactiveLayerName);
        body.freezeRotation = false;

        if (bluelamp)
        {
            bluelamp.stop();
        }

        if (UI.state == UI.State.level)
        {
            this.enabled = true;
            this.activatePhysics(transform);
        }

        hideCharacter();

        active = false;

        setExhaust(false);

        if (airtimeCounter)
        {
            airtimeCounter.reset();
            airtimeCounter = null;
            jumpStartTime = 0;

        }

        if (horse)
        {
            horse.setInactive();
        }

        stopFire();

        toggleLayer(this.transform.parent.transform, "inactiveVehicle");
    }

    /// <summary>
    /// Freezes the car for editing: motor stopped, physics off, rotation frozen, trails, lamp and
    /// exhaust off, sprite wheels told to enter edit mode, and water left only if blocks are still
    /// recorded.
    /// </summary>
    public void setToEditMode()
    {
        stopMotor();
        deactivatePhysics(this.transform);

        stopFire();

        body.velocity = new Vector2(0, 0);
        body.angularVelocity = 0;
        body.AddTorque(0);
        body.freezeRotation = true;

        if (frontWheelSprite)
        {
            frontWheelSprite.disableTrail();
        }

        if (rearWheelSprite)
        {
            rearWheelSprite.disableTrail();
        }

        if (bluelamp)
        {
            bluelamp.stop();
        }

        setExhaust(false);

        frontWheelSprite.setToEditMode();
        rearWheelSprite.setToEditMode();

        if (airtimeCounter)
        {
            airtimeCounter.reset();
            airtimeCounter = null;
            jumpStartTime = 0;
        }

        if (fxState == FXState.water)
        {
            if (waterBlocks.Count > 0)
            {
                body.gravityScale = defaultGravityScale;
                setFXState(FXState.none);
                resetWaterList();
            }
        }

		if (soundEngine)
		{
			soundEngine.setState(VehicleSoundEngine.State.silence);
		}
    }

    private void setExhaust(bool enable)
    {
        if (exhaust)
        {
            if (enable)
            {
                exhaust.Play();
                exhaust.gameObject.SetActive(true);
            }
            else
            {
                exhaust.Stop();
                exhaust.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The driver appearance is reloaded from the grid data on each show.
    /// </summary>
    public void showCharacter()
    {
        if (driver)
        {
            driver.setDriver(Main.grid.gridData.driver);
            driver.gameObject.SetActive(true);
        }
    }

    public void hideCharacter()
    {
        if (driver)
        {
            driver.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Moves the physics wheel transforms onto the markers; the sprite wheels are not moved here.
    /// </summary>
    public void setWheelSpriteToDefaultPosition()
    {
        frontWheel.transform.position = frontWheelPosition.position;
        rearWheel.transform.position = rearWheelPosition.position;
        
    }

    /// <summary>
    /// Stands the car upright, re-enables physics and adds an upward force of mass × gravityScale ×
    /// 200, which is 4000 for mass 2 and gravity 10.
    /// </summary>
    public void flipBack()
    {

        Quaternion newRot = Quaternion.Euler(0, 0, 0);

        this.transform.rotation = newRot;
        this.frontWheel.transform.rotation = newRot;
        this.rearWheel.transform.rotation = newRot;

        this.activatePhysics(this.transform);
        this.setWheelSpriteToDefaultPosition();

        float liftForce = body.mass * body.gravityScale * 200;
        body.AddForce(new Vector2(0, liftForce));
        this.toggleLayer(this.transform.parent.transform, "landVehicle");
        this.isOnTop = false;
    }

    public void resetWheelDampingAndDragAngle()
    {
        setWheelDampingAndDragAngle(defaultAngularDrag, frontWheelDamping, rearWheelDamping);
    }

    /// <summary>
    /// Only on the ground: angular drag goes to 1000 and angular velocity to zero, and after one
    /// second resetWaterList is not involved but resetWheelDampingAndDragAngle returns the default
    /// drag, unless a cancel on tweenTrigger stops it first.
    /// </summary>
    public void stabilizeRotation()
    {
        if (element == Element.ground)
        {
            setWheelDampingAndDragAngle(1000f, frontWheelDamping, rearWheelDamping);
            LeanTween.delayedCall(tweenTrigger, 1.0f, resetWheelDampingAndDragAngle);
            body.angularVelocity = 0;
        }
    }

    /// <summary>
    /// Mirrors the stored center of mass in x for the facing: (1.5, -0.5) becomes (-1.5, -0.5)
    /// facing left.
    /// </summary>
    public void setCenterOffMass()
    {
        float flip = 1;

        if (direction == "left")
            flip = -1;

        if (centerOfMass)
        {
            Vector2 pos = new Vector2(centerOfMassPosition.x * flip, centerOfMassPosition.y);
            body.centerOfMass = pos;
        }
    }

    /// <summary>
    /// Expects direction to be updated already. Stops the motor, plays the brake sound on the
    /// ground above 40 horizontal speed, sets the x scale to exactly 1 or -1, turns exhaust
    /// particles by 180 degrees facing left, resets the wheels and mirrors center of mass and
    /// suspension angles.
    /// </summary>
    public void flipDirection()
    {
        float vel = Mathf.Abs(body.velocity.x);

        currentSpeed = 0;
        setMotorSpeed();
        driver.setSkeletonTimeScale(1);
        stabilizeRotation();

		if (soundEngine && fxState != FXState.balloon && element == Element.ground && vel > 40)
		{
			soundEngine.setState(VehicleSoundEngine.State.breaking);
		}

        if (rearWheelSprite)
        {
            rearWheelSprite.playBrakeAnim();
        }

        float flip = 1;
        if (direction == "left")
        {
            flip = -1;

            if (exhaust && rotateExhaust)
            {
                Quaternion newRotation = Quaternion.Euler(0, 0, 180);
                exhaust.transform.rotation = newRotation;
                if (accelerateParticle)
                    accelerateParticle.transform.rotation = newRotation;
            }
        }
        else
        {
            if (exhaust && rotateExhaust)
            {
                Quaternion newRotation = Quaternion.Euler(0, 0, 0);
                exhaust.transform.rotation = newRotation;
                if(accelerateParticle)
                accelerateParticle.transform.rotation = newRotation;
            }
        }

        Vector3 newscale = new Vector3(flip, transform.localScale.y, transform.localScale.z);
        transform.localScale = newscale;

        this.setWheelToDefaultPosition();

        setCenterOffMass();

        //wheel
        if (direction == "left")
        {

            // JointSuspension2D is a struct, so it is copied, changed and assigned back to take
            // effect.
            JointSuspension2D frontWheelSuspension = frontWheelJoint.suspension;
            frontWheelSuspension.angle = 90 - frontSuspensionAngleDiv;
            frontWheelJoint.suspension = frontWheelSuspension;

            JointSuspension2D rearWheelSuspension = rearWheelJoint.suspension;
            rearWheelSuspension.angle = 90 + rearSuspensionAngleDiv;
            rearWheelJoint.suspension = rearWheelSuspension;
        }
        else
        {
            JointSuspension2D frontWheelSuspension = frontWheelJoint.suspension;
            frontWheelSuspension.angle = 90 + frontSuspensionAngleDiv;
            frontWheelJoint.suspension = frontWheelSuspension;

            JointSuspension2D rearWheelSuspension = rearWheelJoint.suspension;
            rearWheelSuspension.angle = 90 - rearSuspensionAngleDiv;
            rearWheelJoint.suspension = rearWheelSuspension;
        }


    }

    /// <summary>
    /// Cancels tweenTrigger tweens, disables the motors, zeroes speed, brakes the sprite wheels
    /// with the default drag and eases the body's spin to zero over one second.
    /// </summary>
    public void turnOffMotor ()
    {
       	LeanTween.cancel(tweenTrigger);
        enableMotor(false);
        currentSpeed = 0;
        setWheelAngularDrag(defaulWheelAngularDrag);
        LeanTween.value(tweenTrigger, reduceAngularVelocity, body.angularVelocity, 0, 1);
    }

    public void reduceAngularVelocity(float val)
    {
        body.angularVelocity = val;
    }

    /// <summary>
    /// JointMotor2D is a struct, so each motor is copied, changed and reassigned; both motors are
    /// enabled afterwards.
    /// </summary>
    public void setMotorSpeed()
    {
        JointMotor2D motor = this.frontWheelJoint.motor;
        motor.motorSpeed = currentSpeed;
        this.frontWheelJoint.motor = motor;

        motor = this.rearWheelJoint.motor;
        motor.motorSpeed = currentSpeed;
        this.rearWheelJoint.motor = motor;

        frontWheelJoint.useMotor = true;
        rearWheelJoint.useMotor = true;
    }

    /// <summary>
    /// Zeroes the motor speed but leaves the motors enabled, so they hold the wheels still.
    /// </summary>
    public void stopMotor()
    {
        this.currentSpeed = 0;
        this.setMotorSpeed();
    }

    public void setWheelGround()
    {
        if (UI.state == UI.State.level)
        {
            if (element != Element.ground)
            {
                setElement(VehicleBase.Element.ground);
            }
        }
    }

    /// <summary>
    /// Keeps the touching-wheel list in level mode and adjusts angular drag: a wheel leaving while
    /// drag is default raises it to maxAngularDrag, or to 0 during a loop; with both wheels down,
    /// drag at maxAngularDrag drops to default; under balloons the other cases set it to 0.
    /// </summary>
    public void setWheelsOnGround(VehicleWheel wheel, bool insert)
    {
        if (UI.state == UI.State.level)
        {
            if (insert && !wheels.Contains(wheel))
            {
                wheels.Add(wheel);
            }
            else if (!insert && wheels.Contains(wheel))
            {
                wheels.Remove(wheel);

            }

            if (!insert && body.angularDrag == defaultAngularDrag)
            {
                if (fxState != FXState.salto)
                {
                    if (body.angularDrag != maxAngularDrag)
                    {
                        setAngularDrag(maxAngularDrag);
                    }
                }
                else
                {
                    if (body.angularDrag != 0)
                    {
                        setAngularDrag(0);
                    }
                }
            }
            else if (fxState != FXState.balloon)
            {
                if (wheels.Count == 2)
                {
                    if (body.angularDrag == maxAngularDrag && body.angularDrag != defaultAngularDrag)
                    {
                        setAngularDrag(defaultAngularDrag);
                    }
                }
            }
            else
            {
                if (body.angularDrag != 0)
                {
                    setAngularDrag(0);
                }
            }
        }
    }

    public void setComplete()
    {
        this.isComplete = true;
    }
    
	/// <summary>
	/// Makes the car dynamic, enables its non-trigger colliders and both sprite wheel colliders,
	/// and recurses through children except the "vehicleHolder" subtree, making bodies dynamic and
	/// enabling joints; trigger colliders are left as they are.
	/// </summary>
	public void activatePhysics(Transform parentTransform)
	{
        body.bodyType = RigidbodyType2D.Dynamic;

		Collider2D[] collider2DList = this.GetComponents<Collider2D>();
        foreach (Collider2D col in collider2DList)
        {
			if (!col.isTrigger)
			{
				col.enabled = true;
			}
        }

		frontWheelSprite.wheelCollider.enabled = true;
		rearWheelSprite.wheelCollider.enabled = true;

		foreach (Transform t in parentTransform)
		{
            if (t.name != "vehicleHolder")
            {
                collider2DList = t.GetComponents<Collider2D>();
                foreach (Collider2D col in collider2DList)
                {
                    if (!col.isTrigger)
                    {
                        col.enabled = true;
                    }
                }

                Rigidbody2D[] rigidBodies = t.GetComponents<Rigidbody2D>();
                foreach (Rigidbody2D rb in rigidBodies)
                {
                    rb.bodyType = RigidbodyType2D.Dynamic;
                }

                Joint2D[] joints = t.GetComponents<Joint2D>();
                foreach (Joint2D jt in joints)
                {
                    jt.enabled = true;
                }

                activatePhysics(t);
            }
		}
	}

	/// <summary>
	/// Mirror of activatePhysics, except that it also skips children named "body" as well as
	/// "vehicleHolder".
	/// </summary>
	public void deactivatePhysics(Transform parentTransform)
	{
		body.bodyType = RigidbodyType2D.Static;

		Collider2D[] collider2DList = this.GetComponents<Collider2D>();
		foreach (Collider2D col in collider2DList)
		{
			if (!col.isTrigger)
			{
				col.enabled = false;
			}
		}

		frontWheelSprite.wheelCollider.enabled = false;
		rearWheelSprite.wheelCollider.enabled = false;

		//example Transform: Driver, WheelCollider,...
		foreach (Transform t in parentTransform)
		{
            //if transform hasn't body or vehiclehoder
            if (t.name != "body" && t.name != "vehicleHolder") 
            {
                collider2DList = t.GetComponents<Collider2D>();
                foreach (Collider2D col in collider2DList)
                {
                    if (!col.isTrigger)
                    {
                        col.enabled = false;
                    }
                }

                Rigidbody2D[] rigidBodies = t.GetComponents<Rigidbody2D>();
                foreach (Rigidbody2D rb in rigidBodies)
                {
                    rb.bodyType = RigidbodyType2D.Static;
                }

                Joint2D[] joints = t.GetComponents<Joint2D>();
                foreach (Joint2D jt in joints)
                {
                    jt.enabled = false;
                }

                deactivatePhysics(t);
            }
		}
	}

    /// <summary>
    /// Does nothing without a SortingGroup; the order comes from zIndex.
    /// </summary>
    public void swapSortingLayer(string layerName)
    {
        if (sortingGroup)
        {
            sortingGroup.sortingLayerName = layerName;
            sortingGroup.sortingOrder = zIndex;
        }
    }

    public void enableMotor(bool enable)
    {
        if (frontWheelJoint)
            frontWheelJoint.useMotor = enable;
        if (rearWheelJoint)
            rearWheelJoint.useMotor = enable;
    }

    /// <summary>
    /// Each sprite wheel copies its physics wheel's position for the current facing.
    /// </summary>
    public void syncWheels()
    {
        if (frontWheelSprite)
            frontWheelSprite.setPosition(frontWheel, direction);

        if (rearWheelSprite)
            rearWheelSprite.setPosition(rearWheel, direction);
    }

    void setCharInside()
    {
        charIsInside = true;
    }

    public void setAngularDrag(float angularDrag)
    {
        body.angularDrag = angularDrag;
    }

    /// <summary>
    /// Sets the body's angular drag and both joints' damping ratios, copying each suspension struct
    /// before assigning it back.
    /// </summary>
    public void setWheelDampingAndDragAngle(float angularDrag, float frontDamping, float rearDamping)
    {
        setAngularDrag(angularDrag);

        if (frontWheelJoint)
        {

            JointSuspension2D frontWheelSuspension = frontWheelJoint.suspension;
			frontWheelSuspension.dampingRatio = frontDamping;
            frontWheelJoint.suspension = frontWheelSuspension;
        }

		if (rearWheelJoint)
		{

			JointSuspension2D rearWheelSuspension = rearWheelJoint.suspension;
			rearWheelSuspension.dampingRatio = rearDamping;
            rearWheelJoint.suspension = rearWheelSuspension;
        }


    }

    public void setWheelAngularDrag(float angularDrag)
    {
        if (frontWheelSprite)
        {
            frontWheelSprite.body.angularDrag = angularDrag;
        }

        if (rearWheelSprite)
        {
            rearWheelSprite.body.angularDrag = angularDrag;
        }
    }

    /// <summary>
    /// Ignored in water, curve and balloon states. While dragging the trail is disabled and jump
    /// sounds stop; otherwise turning it on schedules the jump-up sound 0.5 seconds later on the
    /// trail object, which a later toggle cancels.
    /// </summary>
    public void toggleFlyingTrail(bool enable)
    {
		if (fxState != FXState.water)
		{
            if (fxState != FXState.curve && fxState != FXState.balloon)
            {
                if (state != State.drag)
                {
                    if (enable && !flyingTrail.enabled)
                    {
                        LeanTween.cancel(flyingTrail.gameObject);

                        if (soundEngine)
                        {
							LeanTween.delayedCall(flyingTrail.gameObject, 0.5f, soundEngine.playCarJumpUp);
						}
                    }

                    flyingTrail.enabled = enable;
                    flyingTrail.gameObject.SetActive(enable);
                }
                else
                {
                    flyingTrail.enabled = false;

					if (soundEngine)
					{
						soundEngine.stopJumpSounds();
					}
                }
            }
        }
    }

    //should be only change in editor, not in level
    public void setDriver(string driverName)
    {
        driver.setDriver(Main.grid.gridData.driver);
    }

    public void playAccelerate()
    {
        accelerateParticle.Play();
    }

    #endregion

    #region HIT

    /// <summary>
    /// Any collision of the body ends a running airtime phase and restarts the air timer.
    /// </summary>
    void OnCollisionEnter2D(Collision2D coll)
    {
        bodyIsOnGround = true;

        if (airtimeCounter)
        {
            airtimeCounter.reset();
            airtimeCounter = null;
        }

        jumpStartTime = Time.time;
    }

    void OnCollisionExit2D(Collision2D coll)
    {
        bodyIsOnGround = false;
    }


    /// <summary>
    /// Handles an impact for the active car. Above 20 on either axis it may mark a driver shake
    /// (vertical at least 50 while falling), plays a wall sound on "Wall" tags, and plays the crash
    /// pose when vertical impact dominates or exceeds verticalVelocity. Above 10 vertically it
    /// plays a hit sound, starts screen shake and spawns hit particles.
    /// </summary>
    public void setHit(Collision2D coll)
    {
        if (active)
        {
            setElement(Element.ground);

            driver.shakeOnhit = false;

            firstGroundContact = true;

			if (fxState != FXState.water)
			{
				if (bodyIsOnGround || element == Element.ground)
				{
					if (Mathf.Abs(coll.relativeVelocity.y) > 20 || Mathf.Abs(coll.relativeVelocity.x) > 20)
					{
						if (Mathf.Abs(coll.relativeVelocity.y) >= 50 && verticalDirection == VerticalDirection.down)
						{
							driver.shakeOnhit = true;
						}
                        
                        if (coll.transform.tag == "Wall")
                        {
                            if (soundEngine)
                            {
                                soundEngine.setWallHit();
                            }
                        }

                        if (Mathf.Abs(coll.relativeVelocity.y) >= Mathf.Abs(coll.relativeVelocity.x) || Mathf.Abs(coll.relativeVelocity.y) > verticalVelocity)
                        {
                            driver.setAnimState(Driver.AnimState.crash);

                           
                        }
                    }

                    if (soundEngine && hitSoundEnable)
					{
						if (Mathf.Abs(coll.relativeVelocity.y) > 10)
						{
							if (Mathf.Abs(coll.relativeVelocity.y) >= Mathf.Abs(coll.relativeVelocity.x) || Mathf.Abs(coll.relativeVelocity.y) > verticalVelocity)
							{
								// Volume is the vertical impact over 100 raised to 1.1 and capped
								// at 1: an impact of 40 gives about 0.365.
								float volume = Mathf.Abs(coll.relativeVelocity.y) / 100;

								if (volume < 1)
									volume = Mathf.Pow(volume, 1.1f);
								else
									volume = 1;

								SoundFX.playSoundAndSetVolume("carHitsSmall", volume);

                                //add screenshake

                                if (!isScreenShaking)
                                {
                                    // Shake amplitude is the body speed over 30 and shrinks by one
                                    // twentieth per frame: a vertical speed of 60 gives amplitude
                                    // 2 decreasing by 0.1. Horizontal shake is dropped below a
                                    // horizontal speed of 50.
                                    xAmplitude = Mathf.Abs(body.velocity.x / 30);
                                    yAmplitude = Mathf.Abs(body.velocity.y / 30);
                                    xLimiter = xAmplitude / 20;
                                    yLimiter = yAmplitude / 20;
                                    isScreenShaking = true;

                                    if (Mathf.Abs(body.velocity.x) < 50)
                                    {
                                        xAmplitude = 0;
                                        xLimiter = 0;
                                    }
                                }

                                string particleName = "SmallCarHit";
                                // Impacts above 60 vertically use the large particle; one particle
                                // spawns at each contact point.
                                if (Mathf.Abs(coll.relativeVelocity.y) > 60)
								{
									particleName = "LargeCarHit";
								}



								foreach (ContactPoint2D contactPoint2D in coll.contacts)
								{
									Vector2 pos = contactPoint2D.point;

									GameObject go = Instances.getItem(particleName);
									DisposableParticle particle = go.transform.GetComponent<DisposableParticle>();

									if (particle)
									{
                                        
										particle.init(new Vector3(pos.x, pos.y, 0), this.transform.parent.transform, true);
									}
								}

							}
						}
					}
				}

			}

			// A car on its roof keeps its top pose instead of the hit-ground pose.
			if (isOnTop == false)
            {
				driver.setState(Driver.State.hitGround);
			}
            
        }
    }

    /// <summary>
    /// Set once a loop passes its half-turn band and cleared when the loop completes.
    /// </summary>
    bool passedHalfSalto;

    
    /// <summary>
    /// True while the idle shake loop is scheduled.
    /// </summary>
    bool isShaking;

    int saltoCounter;

    DisposableParticle bubbles;


    #endregion

	#region SCREENSHAKE



	bool isScreenShaking;
	float screenShakeCounter;

    float yAmplitude;
    float xAmplitude;

    float xLimiter;
	float yLimiter;

	float shakefrequency = 20;

    /// <summary>
    /// Adds a sine offset with frequency 20 to the camera position each frame and lowers both
    /// amplitudes by their limiters; once both reach zero or below, shaking stops.
    /// </summary>
    void setShake()
    {
        {
            Vector3 pos = Camera.main.transform.position;
            pos.x += Mathf.Sin(Time.time * shakefrequency) * xAmplitude;
            pos.y += Mathf.Sin(Time.time * shakefrequency) * yAmplitude;

            Camera.main.transform.position = pos;


            xAmplitude -= xLimiter;
			yAmplitude -= yLimiter;

            if (xAmplitude <= 0 && yAmplitude <= 0)
            {
                stopShake();

            }
        }

    }

	/// <summary>
	/// Clears the flag and zeroes the camera target's local offset.
	/// </summary>
	private void stopShake()
	{
		isScreenShaking = false;
        cameraTarget.transform.localPosition = new Vector3(0, 0, 0);



	}

    #endregion

    #region STUNTS

    float lastStuntTime;
    GameObject lastStuntObject;
    string lastStunt;

    /// <summary>
    /// The same object counts again only after 0.1 seconds, and a "conveyor" stunt right after
    /// another "conveyor" is ignored. Each accepted stunt after the first awards stunts.Count - 1
    /// stars, so the second gives 1 and the third 2, and any airtime phase ends.
    /// </summary>
    public void addStunt(string stuntName, GameObject stuntObject)
    {
        if ((stuntObject == lastStuntObject && Time.time - lastStuntTime > 0.1f) || stuntObject != lastStuntObject)
        { 

			if (stuntName != "conveyor" || (stuntName == "conveyor" && lastStunt != "conveyor" ) )
			{
				stunts.Add(stuntName);
				lastStunt = stunts[stunts.Count - 1];
				if (stunts.Count > 1)
				{
					StarCounter.countStars(stunts.Count - 1, true);
					SoundFX.playSound("wand");
				}
                lastStuntTime = Time.time;
                lastStuntObject = stuntObject;

                if (airtimeCounter)
                {
                    airtimeCounter.reset();
                    airtimeCounter = null;
                    jumpStartTime = Time.time;
                }
            }
        }
    }

    /// <summary>
    /// The combo is kept if the last stunt happened within the past 0.5 seconds.
    /// </summary>
    public void resetStunts()
    {
        if(Time.time - lastStuntTime > 0.5f)
        {
			stunts.Clear();
			lastStuntObject = null;
        }
    }

    #endregion
}
