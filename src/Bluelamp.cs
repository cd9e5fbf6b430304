/*
 * Toggles a Spine-animated warning lamp: start loops the alarm animation and plays its sound, stop
 * silences it and returns to idle.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class Bluelamp : MonoBehaviour
{
	public SkeletonAnimation skeletonAnimation;
	public AudioSource sound;
	
	public void start () {
		skeletonAnimation.state.SetAnimation(0, "alarm", true);
		sound.Play();
	}
	
	public void stop () {
		sound.Stop();
		skeletonAnimation.state.SetAnimation(0, "idle", false);
	}
}
