using System.Collections;
using UnityEngine;
using Spine.Unity;

/// <summary>
/// uses to set the current object and animation on session-start
/// </summary>
public static class SessionData {
	public static string objectName;
	public static bool animate;
}


public class Intro : MonoBehaviour {



	public static GameObject holder;

	// camera is toggled in home screen
	public GameObject introCamera;


	public SkeletonAnimation skeletonAnimation;
	public AudioSource atmo;
	public AudioSource swoosh;
	public AudioSource cyralia;



	void Start () {


		Application.targetFrameRate = 600;
		
		// get components
		this.skeletonAnimation = this.GetComponent<SkeletonAnimation>();
		holder = GameObject.Find("Intro");
		
		// start load scene after animation is finished
		//
		// load bundle settings at this point for all geometry objects
		GameObject bundleObject = new GameObject();
		bundleObject.name = "BundleSettings";
		bundleObject.AddComponent<BundleSettings>();
		bundleObject.GetComponent<BundleSettings>().intro = this;
		ContentData.loadData();
		BundleSettings.setData();
	}

	public void startIntro() {

		// set idle animation on screen back from video
		skeletonAnimation.state.SetAnimation(0, "app_introduction", false);


		// start load and destroy intro on finish
		float duration = skeletonAnimation.skeleton.data.FindAnimation("app_introduction").duration;
		// Fires once the intro animation's duration has elapsed.
		InvokeRepeating("startLoadScene", duration, 0);

		// audio
		atmo.Play();
		// These delays, in seconds from the intro start, line up the sounds with the animation.
		LeanTween.delayedCall(this.gameObject, 0.8f, playSwoosh);
		LeanTween.delayedCall(this.gameObject, 1.8f, playCyralia);
		LeanTween.delayedCall(this.gameObject, 3.3f, playSwoosh);
	}


	void playSwoosh() {
		swoosh.Play();
	}

	void playCyralia() {
		cyralia.Play();
	}


	void startLoadScene() {
		Progressbar.add(loadScene, fadeInStartPage, startDestroyIntro, false);
	}




	/// <summary>
	/// starts loading the game
	/// </summary>
	public void loadScene() {
		StartCoroutine(loadAsync());
	}

	
	IEnumerator loadAsync() {
		// The additive load keeps the intro objects alive until they are destroyed after loading.
		AsyncOperation operation = Application.LoadLevelAdditiveAsync("Game");
		
		
		while(!operation.isDone)
		{
			yield return operation.isDone;
			
			// operation.progress runs from 0 to 1, so it is scaled to a 0 to 100 percent value.
			Progressbar.setPercent(operation.progress * 100F);
		}


		Destroy(GameObject.Find("Intro"));
	}


	void fadeInStartPage() {
		// show new shift logo and start page
		Main.fadeInStartPageFirstTime();
	}

	void startDestroyIntro() {
		// shift current camera to background
		Main.openStartPageFirstTime();
	}
}
