using UnityEngine;
using Spine.Unity;

/// <summary>
/// The flower goes to sleep when a vehicle enters and wakes when it leaves, then returns to idle.
/// </summary>
public class Flower : MonoBehaviour 
{
	//Spine Skeleton Animation
	private SkeletonAnimation skeletonAnimation;

	//enable-boolean
	private bool enable = true;	//Events occur only once

	//Call this method at the first frame when the script gets enable (before Update)
	void Start() 
	{
        skeletonAnimation = transform.GetComponent<SkeletonAnimation> ();
	}
	
	//Gets called when another Collider2D enters this trigger
	void OnTriggerEnter2D(Collider2D coll)
	{
		if (enable && !TouchManager.toolEnable) {	//Events occur only once
			VehicleBase veh = coll.transform.GetComponent<VehicleBase>();
			if (veh) {
				if (skeletonAnimation) {
					// enable stays false while asleep. Exit acts only then, so an exit with no
					// matching entry is ignored.
					enable = false;	//Events occur only once
					skeletonAnimation.state.SetAnimation (0, "go_sleep", false);	//Load spine model
				}
			}
		}
	}

	//Gets called when another Collider2D exits this trigger
	void OnTriggerExit2D(Collider2D coll)
	{
		// If a tool is active when the vehicle leaves, the flower stays asleep until a later exit.
		if (!enable && !TouchManager.toolEnable) {	//Events occur only once
			VehicleBase veh = coll.transform.GetComponent<VehicleBase> ();
			if (veh) {
				if (skeletonAnimation) {
                    skeletonAnimation.state.SetAnimation(0, "awake", false);	//Load spine model
					float duration = skeletonAnimation.skeleton.data.FindAnimation ("awake").duration;
					// enable stays false until reset, so an entry during the awake animation is
					// ignored.
					InvokeRepeating("reset", duration, 0f);
				}
			}
		}
	}
	
	//Load spine model
	void reset() 
	{
        enable = true;
        if (skeletonAnimation) {
            skeletonAnimation.state.AddAnimation(0, "idle", true, 0f);
        }
    }
}
