using Spine.Unity;
using UnityEngine;

public class CyraliaOverview : MonoBehaviour
{
	//Spine Skeleton Animation		
	public SkeletonAnimation skeletonAnimation;

//Fade in character
	public void fadeIn() 									
	{
		// in plays once, and the front idle loop is queued after its length.
		skeletonAnimation.state.SetAnimation (0, "in", false);	//Load spine model
		float duration = skeletonAnimation.skeleton.data.FindAnimation ("in").duration;
		skeletonAnimation.state.AddAnimation (0, "look_front_idle", true, duration);
	}

	//Called at start of the game
	public void resetItem()
	{
		if (skeletonAnimation) {
			// start plays once with nothing queued, so the character holds its last frame until
			// fadeIn.
			skeletonAnimation.state.SetAnimation (0, "start", false);	//Load spine model
		}
	}

//Touch mouse pointer and let the character look at it
	public void onTouch() 
	{
		skeletonAnimation.state.SetAnimation (0, "look_right", false);	//Load spine model
		float duration = skeletonAnimation.skeleton.data.FindAnimation ("look_right").duration;
		skeletonAnimation.state.AddAnimation (0, "look_right_idle", true, duration);
	}

//Let go of mouse pointer and let the character look at the spectator
	public void onTouchEnd() 
	{
		// look_front turns the character back, then the front idle loops.
		skeletonAnimation.state.SetAnimation (0, "look_front", false);	//Load spine model
		float duration = skeletonAnimation.skeleton.data.FindAnimation ("look_front").duration;
		skeletonAnimation.state.AddAnimation (0, "look_front_idle", true, duration);
	}
}
