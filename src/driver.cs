/*
 * Drives the on-screen driver character of a WheelVehicle: setDriver picks one Spine skeleton from
 * the holder's children, and setState turns vehicle events into facial skins, position tweens and
 * character sounds while the vehicle is active. Skin changes pass through a short anticipation
 * skin using LeanTween delayed calls bound to this GameObject, so any new setSkin cancels the
 * pending ones. The cloud state blocks most events and ends by itself after five seconds.
 * setDriver must run before setState or setAnimState, because it assigns skeletonAnimation and the
 * tweened object.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;

public class Driver : MonoBehaviour
{
	public WheelVehicle wheelVehicle;
	public Transform holder;
	public List<SkeletonAnimation> animations;
	public SkeletonAnimation skeletonAnimation;
	public string currentDriverName;
	public bool animHolder = true;
	private Vector3 defaultPosition;
	private Vector3 defaultRotation;
	private float lastSpeed;
	public GameObject skinTweenTrigger;
	public State state;
	public AnimState animState;
	private GameObject currentAnimObject;
	public bool shakeOnhit;
	public string currentSkin;
	
	/// <summary>
	/// Collects each direct child of holder that has a SkeletonAnimation; setDriver later chooses
	/// among them by GameObject name.
	/// </summary>
	void Awake(){
		foreach (Transform child in holder) {
			SkeletonAnimation animation = child.GetComponent<SkeletonAnimation>();
			
			if(animation){
				animations.Add(animation);
			}
		}
	}
	
	public void setState(State newState){
		if(wheelVehicle.active){
			switch (newState) {
				case State.accelerate:
					// Only entering acceleration from another state tweens the character, so
					// repeated accelerate calls do not restart the lean-back of 0.25 units and the
					// tilt to 10 degrees over half a second.
					if(state != State.accelerate && state != State.cloud){
						
						if(animHolder){
							float xPos = defaultPosition.x - 0.25f;
							Vector3 newRotation = new Vector3 (0, 0, 10);
							LeanTween.cancel(currentAnimObject);
							LeanTween.moveLocalX(currentAnimObject, xPos, 0.5f).setEase(LeanTweenType.easeOutCubic);
							LeanTween.rotateLocal(currentAnimObject, newRotation, 0.5f).setEase(LeanTweenType.easeOutCubic);
						}
						
						lastSpeed = Mathf.Abs(wheelVehicle.body.velocity.x);
						
						if(state != State.cloud){
							setSkin("skin_happy");
						}
						
						state = newState;
						
						
					}
					break;
				case State.resetAcceleration:
					if(state != State.cloud){
						if(animHolder){
							LeanTween.cancel(currentAnimObject);
							// easeOutBack overshoots slightly before settling on the rest position
							// and z rotation saved by setDriver.
							LeanTween.moveLocalX(currentAnimObject, defaultPosition.x, 0.5f).setEase(LeanTweenType.easeOutBack);
							LeanTween.rotateLocal(currentAnimObject, new Vector3(0f, 0f, defaultRotation.z), 0.5f).setEase(LeanTweenType.easeOutBack);
						}
						
						setSkin("skin_normal");
						state = newState;
					}
					break;
				case State.jump:
					if(state != State.cloud && state != State.jump){
						setSkin("skin_happy_teeth");
						state = newState;
					}
					break;
				case State.fallingDown:
					if(state != State.cloud){
						setSkin("skin_fright_eyes_closed");
						state = newState;
					}
					break;
				case State.normal:
					if(state != State.cloud){
						// Sets the skin directly, skipping the anticipation step that setSkin
						// adds.
						skeletonAnimation.skeleton.SetSkin("skin_normal");
						state = newState;
					}
					break;
				case State.cloud:
					if(state != State.cloud){
						setSkin("skin_cloud");
						// The 5 second timer is bound to skinTweenTrigger, not this GameObject, so
						// setSkin's cancel does not cut the cloud short; only State.top cancels
						// it.
						LeanTween.delayedCall(skinTweenTrigger, 5f, resetCloudState);
						state = newState;
						CharacterSoundEngine.setState(CharacterSounds.State.cloud);
					}
					break;
				case State.salto:
					if(state != State.cloud){
						setSkin("skin_happy_teeth_sunglasses");
						state = newState;
						CharacterSoundEngine.setState(CharacterSounds.State.salto);
					}
					break;
				case State.hitGround:
					if(state != State.cloud){
						if(shakeOnhit) skeletonAnimation.skeleton.SetSkin("skin_fright_eyes_closed");
						// resetIdle at 0.2s and setNormalSkin at 0.4s are bound to this
						// GameObject, so a setSkin call before they fire cancels both.
						LeanTween.delayedCall(gameObject, 0.2f, resetIdle);
						LeanTween.delayedCall(gameObject, 0.4f, setNormalSkin);
						state = newState;
					}
					// Runs even in the cloud state, so the shaking animation can still play then.
					if(shakeOnhit) setAnimState(AnimState.shaking);
					break;
				case State.top:
					// Not blocked by cloud: cancelling the cloud timer and switching to the angry
					// skin makes top the only case here that replaces the cloud state.
					if(skinTweenTrigger) LeanTween.cancel(skinTweenTrigger);
					skeletonAnimation.skeleton.SetSkin("skin_angry");
					CharacterSoundEngine.setState(CharacterSounds.State.angry);
					state = newState;
					break;
			}
		}
	}
	
	public void setAnimState(AnimState newState){
		// Each call restores normal playback speed, undoing any slowdown from
		// setSkeletonTimeScale, and animState is updated even when no animation is started.
		skeletonAnimation.timeScale = 1f;
		switch (newState) {
			case AnimState.idle:
				skeletonAnimation.state.SetAnimation(0, "idle", true);
				break;
			case AnimState.crash:
				if(!wheelVehicle.transform.GetComponent<Horse>()){
					skeletonAnimation.state.SetAnimation(0, "crash_impact", false);
				}
				break;
			case AnimState.shaking:
				if(animState != AnimState.ride){
					skeletonAnimation.state.SetAnimation(0, "ruetteln", false);
				}
				break;
			case AnimState.ride:
				skeletonAnimation.state.SetAnimation(0, "horse_ride", true);
				break;
			case AnimState.flyingHorse:
				skeletonAnimation.state.SetAnimation(0, "horse_jump", true);
				break;
		}
		animState = newState;
	}
	
	public void setSkeletonTimeScale(float scale){
		skeletonAnimation.timeScale = scale;
	}
	
	/// <summary>
	/// Shows the anticipation skin at once and swaps to skinName 0.2s later; cancelling first means
	/// only the latest request is applied, e.g. accelerate then jump 0.1s apart ends on
	/// skin_happy_teeth.
	/// </summary>
	public void setSkin(string skinName){
		LeanTween.cancel(gameObject);
		currentSkin = skinName;
		
		skeletonAnimation.skeleton.SetSkin ("skin_anticipation");
		LeanTween.delayedCall(gameObject, 0.2f, setNewSkin);
	}
	public void setNewSkin(){
		LeanTween.cancel(gameObject);
		skeletonAnimation.skeleton.SetSkin (currentSkin);
	}
	
	public void resetCloudState(){
		// Still airborne, the state becomes jump but the cloud skin stays until a later skin
		// change; on the ground the normal skin returns.
		if(wheelVehicle.element == VehicleBase.Element.air){
			state = State.jump;
		}else{
			setSkin("skin_normal");
			state = State.normal;
		}
	}
	
	void resetIdle(){
		if(!wheelVehicle.horse){
			setAnimState(AnimState.idle);
		}
	}
	
	public void setNormalSkin(){
		if(state != State.cloud){
			setSkin("skin_normal");
		}
	}
	
	/// <summary>
	/// Activates the child whose name equals name and deactivates all others, recording its local
	/// position and rotation as the rest pose for the acceleration tweens.
	/// </summary>
	public void setDriver(string name){
		bool inList = false;
		currentDriverName = name;
		
		foreach (SkeletonAnimation animation in animations) {
			if(name == animation.transform.name){
				skeletonAnimation = animation;
				animation.gameObject.SetActive(true);
				currentAnimObject = skeletonAnimation.gameObject;
				defaultPosition = currentAnimObject.transform.localPosition;
				defaultRotation = currentAnimObject.transform.localEulerAngles;
				inList = true;
			}else{
				animation.gameObject.SetActive(false);
			}
		}
		
		// Unknown names fall back to the first collected skeleton and write its name back to the
		// grid data; this needs at least one skeleton under holder.
		if(!inList){
			skeletonAnimation = animations[0];
			skeletonAnimation.gameObject.SetActive(true);
			currentAnimObject = skeletonAnimation.gameObject;
			defaultPosition = currentAnimObject.transform.localPosition;
			defaultRotation = currentAnimObject.transform.localEulerAngles;
			Main.grid.gridData.driver = skeletonAnimation.transform.name;
		}
	}
	public enum State { normal, cloud, accelerate, resetAcceleration, jump, salto, fallingDown, hitGround, top }
	public enum AnimState { idle, crash, shaking, ride, horseJump, flyingHorse }
}
