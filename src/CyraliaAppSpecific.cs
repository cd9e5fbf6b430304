/*
 * Turns named Spine animation events into sound playback: Start subscribes HandleEvent to the
 * skeleton's animation state, and each recognized event then plays its matching AudioSources.
 */
using UnityEngine;
using Spine.Unity;

/// <summary>
/// plays sounds of cyralia_introduction animation loop
/// </summary>
public class CyraliaAppSpecific : MonoBehaviour {

	// cyralia
	public SkeletonAnimation skeletonAnimation;
	public AudioSource swoosh;
	public AudioSource carHit;
	public AudioSource motor;
	public AudioSource brake;

	void Start () {
		// uses ovent system on cyralia-body
		skeletonAnimation.state.Event += HandleEvent;
	}

	
	private void HandleEvent (Spine.AnimationState state, int trackIndex, Spine.Event e) {
		
		// Event names not listed here are ignored.
		switch(e.Data.Name) {
		case "snd_swoosh":
			this.swoosh.Play();
			this.motor.Play();
			break;
			
		case "snd_hit":
			this.carHit.Play();
			break;
		
		case "snd_motor_start":
			// Brake playback is delayed 0.55 seconds through LeanTween and is bound to this
			// GameObject.
			LeanTween.delayedCall(this.gameObject, 0.55f, this.brake.Play);
			break;
		}
	}
}
