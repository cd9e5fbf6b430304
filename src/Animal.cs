/*
 * Plays species-specific Spine reactions when the trigger of the currently active vehicle passes
 * through. Start gathers the AudioSources of the direct children and queues the starting
 * animation. Entry, while no tool is enabled and no vehicle is touched, plays a one-shot animation
 * followed by idle, and sometimes plays a random child sound. Exit only sends the cow back to
 * eating.
 */
using UnityEngine;
using Spine.Unity;
using System.Collections.Generic;

public class Animal : MonoBehaviour
{
	//Spine Skeleton Animation
	private SkeletonAnimation skeletonAnimation;

	//Animal Type
	public enum Type
	{
		cow,
		chicken,
		pig,
		pigs_mud,
		mole,
		sheep,
		seagull,
		flamingo
	}
	/// <summary>
	/// Selects which Spine animation names are used in setTriggerEnter, setTriggerExit and setIdle.
	/// </summary>
	public Type type;

	//Animal Audio Sources
	private List<AudioSource> sounds = new List<AudioSource>();

	//Call this method at the first frame when the script gets enable (before Update)
	void Start() 
	{
		skeletonAnimation = transform.GetComponent<SkeletonAnimation> ();
		// Only direct children are scanned; children without an AudioSource are skipped, so sounds
		// may stay empty.
		foreach (Transform child in transform) {
			AudioSource audioSource = child.GetComponent<AudioSource> ();
			if (audioSource) {
				sounds.Add (audioSource);
			}
		}
		setIdle ();
	}

	//Gets called when another Collider2D enters this trigger
	void OnTriggerEnter2D(Collider2D coll)
	{
		// Animals ignore contacts while a tool is enabled or a vehicle is being touched.
		if (!TouchManager.toolEnable && !TouchManager.touchVehicle) {
			VehicleTrigger vehTrigger = coll.transform.GetComponent<VehicleTrigger> ();
			if (vehTrigger) {
				// Only the trigger belonging to the vehicle currently active on touchManager
				// causes a reaction; other vehicles pass by silently.
				if (vehTrigger.wheelVehicle == Main.touchManager.activeVehicle) {
					setTriggerEnter ();
					if (sounds.Count > 0) {
						// Integer Range excludes its maximum, so rand is 0, 1 or 2 and a sound
						// plays on about one entry in three. randAudio can be any index from 0 to
						// Count - 1.
						int rand = UnityEngine.Random.Range (0, 3);
						if (rand == 0) {
							int randAudio = UnityEngine.Random.Range (0, sounds.Count);
							AudioSource sound = sounds [randAudio];
							sound.Play ();
						}
					}
				}
			}
		}
	}

	//Gets called when another Collider2D exits this trigger
	void OnTriggerExit2D(Collider2D coll)
	{
		if (!TouchManager.toolEnable && !TouchManager.touchVehicle) {
			VehicleTrigger vehTrigger = coll.transform.GetComponent<VehicleTrigger> ();
			if (vehTrigger) {
				if (vehTrigger.wheelVehicle == Main.touchManager.activeVehicle) {
					setTriggerExit ();
				}
			}
		}
	}

	//Load spine model
	void setTriggerEnter() 
	{
		float duration = 0f;
		switch (type) {
		case Type.cow:
			if (skeletonAnimation) {
				// The cow switches from its eating loop to idle while the vehicle is inside;
				// setTriggerExit returns it to eating.
				skeletonAnimation.state.SetAnimation (0, "idle", true);
			}
			break;
		case Type.sheep:
			if (skeletonAnimation) {
				skeletonAnimation.state.SetAnimation (0, "action", false);
				// The idle is queued with a delay equal to the one-shot's length, so it starts
				// when the non-looping action ends. A 1.2 s action is followed by idle at 1.2 s.
				duration = skeletonAnimation.skeleton.data.FindAnimation ("action").duration;
				skeletonAnimation.state.AddAnimation (0, "idle", true, duration);
			}
			break;
		case Type.chicken:
			if (skeletonAnimation) {
				skeletonAnimation.state.SetAnimation (0, "action", false);
				duration = skeletonAnimation.skeleton.data.FindAnimation ("action").duration; 
				skeletonAnimation.state.AddAnimation (0, "idle", true, duration);
			}
			break;
		case Type.pig:
			if (skeletonAnimation) {
				skeletonAnimation.state.SetAnimation (0, "jump", false);
				duration = skeletonAnimation.skeleton.data.FindAnimation ("jump").duration; 
				skeletonAnimation.state.AddAnimation (0, "idle", true, duration);
			}
			break;
		case Type.pigs_mud:
			if (skeletonAnimation) {
				skeletonAnimation.state.SetAnimation (0, "action", false);
				duration = skeletonAnimation.skeleton.data.FindAnimation ("action").duration; 
				skeletonAnimation.state.AddAnimation (0, "idle", true, duration);
			}
			break;
		case Type.flamingo:
			if (skeletonAnimation) {
				skeletonAnimation.state.SetAnimation (0, "action", false);
				duration = skeletonAnimation.skeleton.data.FindAnimation ("action").duration; 
				skeletonAnimation.state.AddAnimation (0, "idle", true, duration);
			}
			break;
		case Type.seagull:
			if (skeletonAnimation) {
				skeletonAnimation.state.SetAnimation (0, "fly", false);
				duration = skeletonAnimation.skeleton.data.FindAnimation ("fly").duration; 
				skeletonAnimation.state.AddAnimation (0, "idle", true, duration);
			}
			break;
		case Type.mole:
			if (skeletonAnimation) {
				skeletonAnimation.state.SetAnimation (0, "in", false);
				duration = skeletonAnimation.skeleton.data.FindAnimation ("in").duration;
				// The mole plays "in" and then "out" and does not return to idle here.
				skeletonAnimation.state.AddAnimation (0, "out", false, duration);
			}
			break;
		}
	}
	void setTriggerExit() 
	{
		switch (type) {
		case Type.cow:
			// Only the cow changes on exit; the other listed types keep whatever animation is
			// running.
			skeletonAnimation.state.SetAnimation (0, "eat", true);
			break;
		case Type.sheep:
			break;
		case Type.chicken:
			break;
		case Type.pig:
			break;
		case Type.pigs_mud:
			break;
		case Type.mole:
			break;
		}
	}

	//Load spine model
	void setIdle()
	{
		// A random start delay between 0 and 1.5 s staggers animals of the same type so they do
		// not animate in step.
		float randTime = UnityEngine.Random.Range (0.0f, 1.5f);
		switch (type) {
		case Type.cow:
			skeletonAnimation.state.AddAnimation (0, "eat", true, randTime);
			break;
		case Type.sheep:
			skeletonAnimation.state.AddAnimation (0, "idle", true, randTime);
			break;
		case Type.chicken:
			skeletonAnimation.state.AddAnimation (0, "idle", true, randTime);
			break;
		case Type.pig:
			skeletonAnimation.state.AddAnimation (0, "idle", true, randTime);
			break;
		case Type.pigs_mud:
			skeletonAnimation.state.AddAnimation (0, "idle", true, randTime);
			break;
		case Type.mole:
			// The mole starts in a hidden idle until a vehicle passes.
			skeletonAnimation.state.AddAnimation (0, "idle_invisible", true, randTime);
			break;
		}
	}
}
