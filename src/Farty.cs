/*
 * Launches a vehicle upward when it lands on the character from above. The trigger entry checks
 * the vehicle's height, then setTriggerEvent plays the fart animation, sound, particles and wheel
 * booster animations. It cancels vertical speed and adds an upward force, plus a sideways push for
 * a nearly stopped vehicle. Awake puts the renderer on the COLLIDERLayer sorting layer at order 4.
 */
using UnityEngine;
using Spine.Unity;

public class Farty : MonoBehaviour
{
    public ParticleSystem particle01;
    public ParticleSystem particle02;
    [HideInInspector]
    public SkeletonAnimation skeletonAnimation;
    public MeshRenderer renderer;
    
    /// <summary>
    /// Static, so the 0.25-second cooldown in setTriggerEvent is shared by every Farty in the
    /// scene.
    /// </summary>
    public static float lastHitTime = 0;
	private bool enable = true;
	
	public void Awake () {
        skeletonAnimation = GetComponent<SkeletonAnimation>();
		renderer = GetComponent<MeshRenderer>();			
		setToSortingLayer ("COLLIDERLayer");
		setSortingOder (4);
	}

    public void setToSortingLayer(string layerName)
    {
		renderer = GetComponent<MeshRenderer>();			
		renderer.sortingLayerName = layerName;
       
    }
    public void setSortingOder(int id)
    {
   
        renderer.sortingOrder = id;
    }

	void setTriggerEvent(VehicleBase vehicle){
		if (Time.time - lastHitTime > 0.25f) {
			lastHitTime = Time.time;
			skeletonAnimation.state.SetAnimation (0, "fart", false);
			float duration = skeletonAnimation.skeleton.data.FindAnimation("fart").duration;
			// Queues the looping idle to start once the fart animation's own duration has elapsed.
			skeletonAnimation.state.AddAnimation (0, "idle", true, duration);

			SoundFX.playSound ("fart");

			vehicle.frontWheelSprite.playUpBoosterAnim ();
			vehicle.rearWheelSprite.playUpBoosterAnim ();

			vehicle.body.velocity = new Vector2(vehicle.body.velocity.x, 0);
            // Zeroing vertical velocity first makes each launch independent of fall speed; with
            // gravityScale 1 and mass 2 the push is 1400 up, plus 120 sideways (negated when going
            // left) when horizontal speed is under 5.
            float vertical = vehicle.body.gravityScale * vehicle.body.mass * 700;
            float horizontal = 0;
            if (Mathf.Abs(vehicle.body.velocity.x) < 5)
            {
                 horizontal = vehicle.body.gravityScale * vehicle.body.mass * 60;
                if (vehicle.direction == "left")
                {
                    horizontal = -horizontal;
                }
            }
            vehicle.body.AddForce (new Vector2(horizontal, vertical));

			particle01.Play ();
			particle02.Play ();
			enable = true;

			vehicle.addStunt ("farty", gameObject);
		}
	}
	
	private void OnTriggerEnter2D (Collider2D coll)
	{
		if (!TouchManager.toolEnable && !TouchManager.touchVehicle) {
			
			VehicleTrigger vehicleTrigger = coll.transform.GetComponent<VehicleTrigger> ();
			if (vehicleTrigger && enable == true) {
                VehicleBase vehicle = vehicleTrigger.wheelVehicle;
				if (vehicle.transform.position.y - vehicle.bottom.transform.localPosition.y >= transform.position.y) {

					enable = false;
					setTriggerEvent (vehicleTrigger.wheelVehicle);

				}
			}
		}
	}

	void OnTriggerExit2D(Collider2D coll)
	{
		if (!TouchManager.toolEnable && !TouchManager.touchVehicle) {

			VehicleTrigger vehicleTrigger = coll.transform.GetComponent<VehicleTrigger>();
			if (vehicleTrigger) {
                VehicleBase vehicle = vehicleTrigger.wheelVehicle;
                if (vehicle.active && enable == false){
					enable = true;
				}
			}
		}
	}
}
