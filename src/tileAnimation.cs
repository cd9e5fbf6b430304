using System;
using Spine.Unity;
using UnityEngine;

public class TileAnimation : MonoBehaviour
{
	//Spine Skeleton Animation
	[HideInInspector]
	public SkeletonAnimation skeletonAnimation;

	//Trigger the idle animations randomly after 0, 1,... 7 seconds
	void Start()
    {
		// The object needs at least four ancestors. It is skipped when the fourth one is named
		// "Instances".
		if (transform.parent.transform.parent.transform.parent.transform.parent.transform.name != "Instances") {
			skeletonAnimation = GetComponent <SkeletonAnimation> ();
			// The int overload excludes 8, so the delay is 0 to 7 s and tiles start idle out of
			// step.
			int delay = UnityEngine.Random.Range (0, 8);
			InvokeRepeating("startIdle", delay, 0f);	//Call this method after delay seconds
		}
    }

	//Start the looping idle animation
	void startIdle()
	{
		skeletonAnimation.state.SetAnimation (0, "idle", true);	//Load spine model
    }
}
