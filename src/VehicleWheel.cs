/*
 * Per-wheel component that follows positions given by its vehicle and reports ground contact back
 * to it. Awake finds child objects named wheel and particle, plus an optional trail. It also takes
 * the parent's WheelVehicle as scope, replacing any inspector value. setPosition copies a
 * transform's position and rotation onto the wheel sprite, then casts a ray from rayGround. From
 * the hits, it calls scope.setWheelsOnGround and toggles the flying trail. The particle helpers
 * spawn pooled effects at the particle child's position.
 */
using UnityEngine;

public class VehicleWheel : MonoBehaviour {

	public WheelVehicle scope;
	public CircleCollider2D wheelCollider;
	public Rigidbody2D body;
	public Transform rayGround;
	public Transform rayForward;
	public bool isFrontWheel;

	Vector2 downVector = Vector2.down;
	Transform wheel;
	public Transform secondWheel;
	TrailRenderer trail;
	Transform particle;
	string direction;
	bool isOnGround = true;
	float wheelScale;
	public bool enable = true;


	// Use this for initialization
	void Awake () {
		wheel = transform.Find ("wheel");
		particle = transform.Find ("particle");

		if (transform.Find ("trail"))
        {
			trail = transform.Find ("trail").GetComponent<TrailRenderer> ();
            trail.sortingLayerName = "carLayerActive";
            trail.sortingOrder = 200;
		}
		wheelScale = wheel.localScale.x;
		scope = transform.parent.GetComponent<WheelVehicle>();
		disableTrail ();

    }

	/// <summary>
	/// Destroys the ground-ray object and then this component; with rayGround null, setPosition
	/// skips all ground checks.
	/// </summary>
	public void destroyRay(){
		Destroy (rayGround.gameObject);
		rayGround = null;
        Destroy(this);
	}

	public void activate(){
		if (wheel) {
			wheel.gameObject.SetActive (true);
		}
	}

	public void deactivate(){
		if (wheel) {
			wheel.gameObject.SetActive (false);
		}
	}

	public void enableTrail(){
		if (trail) {
			trail.gameObject.SetActive (true);
		}
	}

	public void disableTrail(){
		if (trail) {
			trail.gameObject.SetActive (false);
		}
	}

	public void toggleFlyingTrail(bool enable){
		scope.toggleFlyingTrail (enable);
	}

	void addParticle( string particleName ){
		// Instances.getItem supplies the particle object; an item without a DisposableParticle is
		// left without init.
		GameObject item = Instances.getItem (particleName);
		DisposableParticle disposableParticle = item.transform.GetComponent<DisposableParticle> ();
		if (disposableParticle) {
			disposableParticle.init (new Vector3 (particle.localPosition.x, particle.localPosition.y, 0f), transform, true);
		}
	}

	public void playBrakeAnim(){
		if (scope.fxState != VehicleBase.FXState.water) {
			addParticle("BrakeParticles");
		}
	}

	public void playWatersplashAnim(){
		addParticle("WaterSplash");
    }

	public void playUpBoosterAnim(){
		addParticle("VerticalBooster");
    }

	public void playHBoosterAnim(){
		addParticle("HorizontalBooster");
    }

	public void setToEditMode(){
		if (isFrontWheel) {
			transform.position = scope.frontWheelPosition.position;
		} else {
			transform.position = scope.rearWheelPosition.position;
		}
		clearTrail ();
	}

	public void clearTrail(){
		if (trail) {
			trail.Clear ();
		}
	}

	public void setPosition( Transform wheelTransform, string dir){
		direction = dir;
		transform.position = wheelTransform.position;
		if (wheel) {
			float wheelRota = wheelTransform.localEulerAngles.z;
			Vector3 wheelEulers = new Vector3 (wheelTransform.localEulerAngles.x, wheelTransform.localEulerAngles.y, wheelRota);
			wheel.localEulerAngles = wheelEulers;
		}
		
		if (secondWheel) {
			// The second wheel copies the main wheel's rotation.
			secondWheel.localEulerAngles = wheel.localEulerAngles;
		}
		if (rayGround) {
			// The ray points along the wheel's local down (-up), so it follows the vehicle's tilt.
			// RaycastAll has no length limit, so every collider below is reported.
			Ray2D ray = new Ray2D (new Vector2(rayGround.position.x, rayGround.position.y), -transform.up);
			RaycastHit2D[] hits = Physics2D.RaycastAll (ray.origin, ray.direction);
			// Reset on each call; only a hit within 0.8 units on vehicleGround, vehiclePath or Box
			// sets it back to true.
			isOnGround = false;
			foreach (RaycastHit2D hit in hits) {
				// While a grabber holds the vehicle, every hit clears the trail and shows the
				// flying trail instead.
				if (scope.fxState != VehicleBase.FXState.grabber) {
					if (hit.transform.gameObject.tag == "vehicleGround" || hit.transform.gameObject.tag == "vehiclePath" || hit.transform.gameObject.tag == "Box") {
                        if (hit.distance <= 0.8)
                        {
                            isOnGround = true;

                            scope.setWheelsOnGround(this, true);
                            toggleFlyingTrail(false);
					    }
					    else if (!isOnGround)
					    {
						    scope.setWheelsOnGround (this, false);
						    clearTrail();
						    if (!TouchManager.toolEnable ) {
							    toggleFlyingTrail (true);
						    }
					    }
					} else if (scope.element == VehicleBase.Element.air) {
						clearTrail();
					}



				} else {
					clearTrail();
					toggleFlyingTrail (true);

				}
			}
			// No ground, path or box below at all: the wheel is off the ground as well.
			if (!isOnGround && scope.fxState != VehicleBase.FXState.grabber) {
				scope.setWheelsOnGround (this, false);
				if (!TouchManager.toolEnable) {
					toggleFlyingTrail (true);
				}
			}
		}
		
	}



}
