using UnityEngine;
using Spine.Unity;

/// <summary>
/// Plays the action when a vehicle enters and ignores further entries until reset runs.
/// </summary>
public class Bush : MonoBehaviour 
{
	//Spine Skeleton Animation
	private SkeletonAnimation skeletonAnimation;
	
	//enable-boolean
	private bool enable = true; //Events occur only once

	//Call this method at the first frame when the script gets enable (before Update)
	void Start() 
	{
        skeletonAnimation = transform.GetComponent<SkeletonAnimation> ();
	}
	
	//Gets called when another Collider2D enters this trigger
	void OnTriggerEnter2D(Collider2D coll)
	{
		if (enable && !TouchManager.toolEnable) {	//Events occur only once
			VehicleBase veh = coll.transform.GetComponent<VehicleBase> ();
			if (veh) {
                enable = false;
                if (skeletonAnimation) {
					skeletonAnimation.state.SetAnimation (0, "action", false);	//Load spine model
					float duration = skeletonAnimation.skeleton.data.FindAnimation ("action").duration;
                    // reset runs once the action has finished. It turns the trigger back on and
                    // queues idle.
                    InvokeRepeating("reset", duration, 0f);
                }
			}
		}
	}

	//Load spine model
	void reset() 
	{
        enable = true;	//Events occur only once
        if (skeletonAnimation) {
            // A delay of 0 queues idle right after the current entry.
            skeletonAnimation.state.AddAnimation(0, "idle", true, 0f);
        }
    }
}
