using Spine.Unity;
using UnityEngine;

public class StartPageTitle : MonoBehaviour
{
	//Spine Skeleton Animation		
	public SkeletonAnimation skeletonAnimation;

	//Fade in title
	public void moveIn() 
	{
		// in plays once, then idle loops after its length.
		skeletonAnimation.state.SetAnimation (0, "in", false);	//Load spine model
		float duration = skeletonAnimation.skeleton.data.FindAnimation ("in").duration;
		skeletonAnimation.state.AddAnimation (0, "idle", true, duration);
	}

	//Called at start of the game
	public void reset()
	{
		// start loops until moveIn is called.
		skeletonAnimation.state.SetAnimation (0, "start", true);	//Load spine model
	}
}
