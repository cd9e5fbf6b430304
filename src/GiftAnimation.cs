/*
 * Plays the gift-appear animation 0.2 s after startAnimation and its sound 0.8 s after that.
 * onComplete returns to the default state.
 */
using UnityEngine;

public class GiftAnimation : MonoBehaviour {
	
	public Animator anim;
	public EditModeButton editModeButton;
	
	public void startAnimation(){
		LeanTween.delayedCall(gameObject,0.2f, playAnimation);
	}
	
	public void playAnimation(){
		anim.Play("GiftAppear");
		LeanTween.delayedCall(gameObject, 0.8f, playSound);
	}
	
	void playSound(){
		SoundFX.playSound("giftAppear");
	}
	
	public void onComplete(){
		anim.Play("GiftAppearDefault");
	}
	
}
