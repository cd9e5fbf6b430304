/*
 * Per-vehicle behaviours that poll a WheelVehicle or VehicleBase each frame and turn its drive
 * state, element, effect state and facing direction into Spine animations, particle settings and
 * hinge limits. Digger and Horse switch animations when the drive state changes, and Horse also
 * drives the Driver's animation and playback speed. Buildertruck and Firetruck forward start and
 * stop events to animation components that toggle the mission event through Main.missionManager,
 * while Garbagetruck runs a throw sequence that can count a mission item. The remaining components
 * mirror truck parts or a third wheel to follow the vehicle's direction, or play a one-shot
 * particle.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class Digger : MonoBehaviour
{
	public SkeletonAnimation skeletonAnimation;
	public WheelVehicle wheelVehicle;
	private bool active;
	
	public void setIdle () {
		skeletonAnimation.state.SetAnimation(0, "idle", true);
	}
	
	public void setActive () {
		skeletonAnimation.state.SetAnimation(0, "working", true);
	}
	
	private void Update () {
		// The active flag makes each animation change happen once per transition rather than every
		// frame.
		if(!active){
			if(wheelVehicle.state == VehicleBase.State.drive){
				active = true;
				setActive();
			}
		}else{
			if(wheelVehicle.state != VehicleBase.State.drive){
				active = false;
				setIdle();
			}
		}
	}
}
public class Horse : MonoBehaviour
{
	public SkeletonAnimation skeletonAnimation;
	public WheelVehicle wheelVehicle;
	public GameObject horsemanHolder;
	public string direction;
	private bool active;
	private bool jump;
	
	public void setIdle () {
		// While the grabber effect is on, the idle animation is skipped for both horse and rider.
		if(wheelVehicle.fxState != VehicleBase.FXState.grabber){
			skeletonAnimation.state.SetAnimation(0, "horse_00_idle", true);
			wheelVehicle.driver.setAnimState(Driver.AnimState.idle);
		}
	}
	public void setActive () {
		skeletonAnimation.timeScale = 1f;
		skeletonAnimation.state.SetAnimation(0, "horse_01_ride", true);
		
		wheelVehicle.driver.skeletonAnimation.timeScale = 1f;
		wheelVehicle.driver.setAnimState(Driver.AnimState.ride);
		direction = wheelVehicle.direction;
	}
	
	public void setInactive () {
		skeletonAnimation.state.SetAnimation(0, "horse_00_idle", true);
	}
	
	public void setJump () {
		// Keeps the jump loop from restarting when the rider is already in the flying pose.
		if(wheelVehicle.driver.animState != Driver.AnimState.flyingHorse){
			skeletonAnimation.timeScale = 1f;
			skeletonAnimation.state.SetAnimation(0, "horse_02_jump", true);
			
			wheelVehicle.driver.skeletonAnimation.timeScale = 1f;
			wheelVehicle.driver.setAnimState(Driver.AnimState.flyingHorse);
		}
	}
	private void Update () {
		if(!active){
			if(wheelVehicle.state == VehicleBase.State.drive && wheelVehicle.element == VehicleBase.Element.ground){
				active = true;
				setActive();
			}
		}else{
			if(wheelVehicle.state != VehicleBase.State.drive){
				// Once driving stops, horse and rider slow by 0.004 per frame while the result
				// stays above zero, e.g. from 1.0 to 0.6 after 100 frames, until horizontal speed
				// drops below 5 and idle takes over.
				if(skeletonAnimation.timeScale - 0.004f > 0){
					skeletonAnimation.timeScale -= 0.004f;
					wheelVehicle.driver.setSkeletonTimeScale(skeletonAnimation.timeScale);
				}
				if(Mathf.Abs(wheelVehicle.body.velocity.x) < 5){
					active = false;
					setIdle();
				}
			}
		}
		// Being airborne or under the balloon, salto, grabber or water effect starts the jump loop
		// once, tracked by jump; clearing active lets the drive branch restart the ride after
		// landing.
		if((wheelVehicle.element == VehicleBase.Element.air || wheelVehicle.fxState == VehicleBase.FXState.balloon || wheelVehicle.fxState == VehicleBase.FXState.salto || wheelVehicle.fxState == VehicleBase.FXState.grabber || wheelVehicle.fxState == VehicleBase.FXState.water) && !jump){
			jump = true;
			active = false;
			setJump();
		}else if(wheelVehicle.element == VehicleBase.Element.ground && jump){
			jump = false;
			// After landing the horse shows idle; on a later frame a driving, grounded vehicle
			// reactivates the ride.
			if(!active) setIdle();
		}
		if(direction != wheelVehicle.direction){
			// A turn restores the horse's full playback speed, ending any slowdown in progress.
			direction = wheelVehicle.direction;
			skeletonAnimation.timeScale = 1f;
		}
	}
}
public class FrontHitParticle : MonoBehaviour
{
	public void init () {
		ParticleSystem particle = transform.GetComponent<ParticleSystem>();
		particle.Play();
		// The delayed call is not tied to this GameObject, so the object is destroyed one second
		// after init whatever the particle's length.
		LeanTween.delayedCall(1f, deleteItem);
	}
	
	void deleteItem () {
		Destroy(gameObject);
	}
}
public class IntersectionTrigger : MonoBehaviour
{
	public WheelVehicle wheelVehicle;
	
	void OnTriggerStay2D (Collider2D coll) {
		if(coll.transform.tag == "vehiclePath"){
		}
	}
}
public class Buildertruck : MonoBehaviour
{
	public BuildertruckAnimation animation;
	
	public void startEvent () {
		animation.startAnimation();
	}
	
	public void stopEvent () {
		animation.stopAnimation();
	}
}
public class BuildertruckAnimation : MonoBehaviour
{
	[HideInInspector]
	public SkeletonAnimation skeletonAnimation;
	public ParticleSystem particle;
	private float defaultGravityScale;
	private bool enable = true;

	public void Awake () {
		skeletonAnimation = GetComponent<SkeletonAnimation>();
		defaultGravityScale = particle.gravityModifier;
	}

	public void startAnimation () {
		skeletonAnimation.state.SetAnimation(0, "unload", false);
		// Queuing unload_idle with a delay equal to unload's duration starts the loop when the
		// unload finishes; the particle starts half a second in.
		float duration = skeletonAnimation.skeleton.data.FindAnimation("unload").duration;
		skeletonAnimation.state.AddAnimation(0, "unload_idle", true, duration);
		InvokeRepeating("startParticle", 0.5f, 0f);
		particle.loop = true;
		Main.missionManager.setEvent(true);
	}
	
	private void startParticle() {
		particle.Play();
	}

	public void stopAnimation () {
		skeletonAnimation.state.SetAnimation(0, "unload_end", false);
		float duration = skeletonAnimation.skeleton.data.FindAnimation("unload_end").duration;
		skeletonAnimation.state.AddAnimation(0, "idle", true, duration);
		// With loop off, the running emission finishes its current cycle instead of repeating.
		particle.loop = false;
		Main.missionManager.setEvent(false);
	}
	
	private void Update () {
		if(Main.touchManager && Main.touchManager.activeVehicle){
			// Yaw is 180 when the vehicle goes right and 0 otherwise, keeping the particle's
			// current z tilt.
			if(Main.touchManager.activeVehicle.direction == "right"){
				Quaternion euler = Quaternion.Euler(0, 180f, particle.transform.eulerAngles.z);
				particle.transform.rotation = euler;
			}else{
				Quaternion euler = Quaternion.Euler(0, 0f, particle.transform.eulerAngles.z);
				particle.transform.rotation = euler;
			}
			
			// Faster travel weakens particle gravity: factor 6 at rest, 4 at 20 units per second,
			// 0 at 60; at zero or below, or with a non-positive default, the original value is
			// restored.
			float gravityMod = 6f - Mathf.Abs(Main.touchManager.activeVehicle.body.velocity.x)/10;
			float newGravityModifier = defaultGravityScale * gravityMod;
			if(newGravityModifier > 0){
				particle.gravityModifier = newGravityModifier;
			}else{
				particle.gravityModifier = defaultGravityScale;
			}
		}
	}
}
public class FireTruckAnimation : MonoBehaviour
{
	[HideInInspector]
	public SkeletonAnimation skeletonAnimation;
	public ParticleSystem particle;
	private float defaultGravityScale;
	private bool enable = true;

	public void Awake () {
		skeletonAnimation = GetComponent<SkeletonAnimation>();
		defaultGravityScale = particle.gravityModifier;
	}

	public void startAnimation () {
		skeletonAnimation.state.SetAnimation(0, "start", false);
		float duration = skeletonAnimation.skeleton.data.FindAnimation("start").duration;
		skeletonAnimation.state.AddAnimation(0, "splashing", true, duration);
		particle.loop = true;
		particle.Play();
		SoundFX.playSound("firestation_water");
		Main.missionManager.setEvent(true);
	}
	
	public void stopAnimation () {
		// The water sound stops at once, while the idle animation, loop shutdown and end of the
		// mission event follow 0.15s later.
		InvokeRepeating("setIdle", 0.15f, 0f);
		SoundFX.stopSound("firestation_water");
	}
	
	public void setIdle () {
		skeletonAnimation.state.SetAnimation(0, "idle", true);
		particle.loop = false;
		Main.missionManager.setEvent(false);
	}
	
	private void Update () {
		if(Main.touchManager && Main.touchManager.activeVehicle){
			// The yaw mapping is the reverse of the builder truck's: 0 when the vehicle goes
			// right, -180 otherwise.
			if(Main.touchManager.activeVehicle.direction == "right"){
				Quaternion euler = Quaternion.Euler(0, 0f, particle.transform.eulerAngles.z);
				particle.transform.rotation = euler;
			}else{
				Quaternion euler = Quaternion.Euler(0, -180f, particle.transform.eulerAngles.z);
				particle.transform.rotation = euler;
			}
			
			float gravityMod = 6f - Mathf.Abs(Main.touchManager.activeVehicle.body.velocity.x)/10;
			float newGravityModifier = defaultGravityScale * gravityMod;
			if(newGravityModifier > 0){
				particle.gravityModifier = newGravityModifier;
			}else{
				particle.gravityModifier = defaultGravityScale;
			}
		}
	}
}
public class Firetruck : MonoBehaviour
{
	public FireTruckAnimation animation;
	
	public void startEvent () {
		animation.startAnimation();
	}
	
	public void stopEvent () {
		animation.stopAnimation();
	}
}
public class Garbagetruck : MonoBehaviour
{
	public SkeletonAnimation skeletonAnimation;
	public ParticleSystem particle;
	public Collider2D pickerCollider;
	private bool hasItem;
	private bool enable = true;
	
	public void startEvent (bool catchItem) {
		// hasItem is taken from every call, even while a throw is running, so the pending setIdle
		// counts an item according to the latest call.
		hasItem = catchItem;
		// enable blocks new throws until setIdle runs at the end of the current one.
		if(enable){
			enable = false;
			float duration = 0f;
			if(!hasItem){
				skeletonAnimation.state.ClearTracks();
				skeletonAnimation.state.SetAnimation(0, "throw", false);
				duration = skeletonAnimation.skeleton.data.FindAnimation("throw").duration;
				InvokeRepeating("setIdle", duration, 0f);
				// Without an item the picker collider stays off until setIdle re-enables it after
				// the throw animation's duration.
				pickerCollider.enabled = false;
			}else{
				skeletonAnimation.state.ClearTracks();
				skeletonAnimation.state.SetAnimation(0, "throw_with_bin", false);
				duration = skeletonAnimation.skeleton.data.FindAnimation("throw_with_bin").duration;
				InvokeRepeating("setIdle", duration, 0f);
				// With an item, the particle and the mission count both fire when throw_with_bin
				// ends.
				InvokeRepeating("playParticle", duration, 0f);
	
	
			}
		}
	}
	
	private void playParticle() {
		particle.Play();
	}
	
	private void setIdle () {
		if(hasItem){
			// Counts once per carried item; clearing hasItem means a later throw without an item
			// counts nothing.
			Main.missionManager.currentMissionItem.countItem();
			hasItem = false;
		}
		enable = true;
		skeletonAnimation.state.SetAnimation(0, "idle", true);
		pickerCollider.enabled = true;
	}
	
	public void catchItem () {
		skeletonAnimation.state.SetAnimation(0, "idle_with_bin", true);
	}
	
	public void stopEvent () {
	}
}
public class GarbagrtruckAssets : MonoBehaviour
{
	public VehicleBase vehicleBase;
	public Rigidbody2D body;
	public Transform bodyCenter;
	public Rigidbody2D leftArm;
	public Transform leftArmCenter;
	public HingeJoint2D hingeJoint;
	public HingeJoint2D hingeJointArm;
	private float upperAngle;
	private float upperAngleArm;
	private float lowerAngleArm;
	/// <summary>
	/// The initial value matches neither "right" nor "left", so the first Update with either
	/// direction runs flipDirection.
	/// </summary>
	string direction = "null";
	
	private void Start () {
		// Captures the authored upper hinge limit and both arm limits; flipDirection rebuilds
		// limits from these, so repeated turns do not keep negating them.
		body.centerOfMass = bodyCenter.localPosition;
		leftArm.centerOfMass = leftArmCenter.localPosition;
		upperAngle = hingeJoint.limits.max;
		upperAngleArm = hingeJointArm.limits.max;
		lowerAngleArm = hingeJointArm.limits.min;
	}
	
	private void Update () {
		if(direction != vehicleBase.direction){
			direction = vehicleBase.direction;
			flipDirection();
		}
	}
	
	private void flipDirection () {
		JointAngleLimits2D limits = new JointAngleLimits2D();
		JointAngleLimits2D limitsArm = new JointAngleLimits2D();
		Quaternion euler = Quaternion.Euler(0, 0, 0);
		if(direction == "right"){
			limits.max = upperAngle;
			limits.min = hingeJoint.limits.min;
			limitsArm.max = upperAngleArm;
			limitsArm.min = lowerAngleArm;
			transform.localScale = new Vector3(1,1,1);
			
			transform.localRotation = euler;
			// Children get the opposite x scale to the parent, so their net x scale is -1 in both
			// directions (1 × -1 and -1 × 1).
			foreach (Transform child in transform) {
				child.localScale = new Vector3(-1,1,1);
				child.localRotation = euler;
			}
		}else if(direction == "left"){
			// Facing left negates the upper limits and the arm's lower limit, e.g. an authored max
			// of 30 becomes -30; the body hinge's lower limit is kept as it currently stands.
			limits.max = -upperAngle;
			limits.min = hingeJoint.limits.min;
			limitsArm.max = -upperAngleArm;
			limitsArm.min = -lowerAngleArm;
			transform.localScale = new Vector3(-1,1,1);
			transform.localRotation = euler;
			foreach (Transform child in transform) {
				child.localScale = new Vector3(1,1,1);
				child.localRotation = euler;
			}
		}
		hingeJoint.limits = limits;
		hingeJointArm.limits = limitsArm;
	}
	
	public void activatePhysics (Transform parentTransform) {
		// Makes the body dynamic and enables the hinge; deactivatePhysics reverses both.
		body.isKinematic = false;
		hingeJoint.enabled = true;
	}
	
	public void deactivatePhysics (Transform parentTransform) {
		body.isKinematic = true;
		hingeJoint.enabled = false;
	}
}
public class ThirdWheel : MonoBehaviour
{
	public VehicleBase scope;
	public Transform wheelTransform;
	public Transform felloe;
	
	private void Start () {
		
	}
	
	private void Update () {
		// Follows the wheel's world position every frame; the felloe copies the wheel's local
		// rotation, with z negated when the vehicle faces left, e.g. 30 becomes -30.
		transform.position = wheelTransform.position;
		if(felloe){
			float rotationZ = wheelTransform.localEulerAngles.z;
			if(scope.direction == "left"){
				rotationZ = -wheelTransform.localEulerAngles.z;
			}
			Vector3 newAngle = new Vector3(wheelTransform.localEulerAngles.x, wheelTransform.localEulerAngles.y, rotationZ);
			felloe.localEulerAngles = newAngle;
		}
	}
}
