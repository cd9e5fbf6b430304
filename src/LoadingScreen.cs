/*
 * Shows a loading overlay with a traffic light and runs one named action behind it. fadeIn stores
 * the action, snaps the background to transparent and fades it in. onFadeIn then drops the light
 * and schedules a step for the action. "fadeOut" resets the level panel and steps red, yellow,
 * green half a second apart before raising the light and fading out. "saveData" starts saving and
 * waits for startFadeOut. "loadScene" asks the intro to load. After the background fades out,
 * onFadeOut either starts the scene or returns the UI to the level overview and hides the screen.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour {

	public Main main;
	public Intro intro;
	
	public CanvasGroup bg;

	public GameObject trafficLight;
	public GameObject red;
	public GameObject yellow;
	public GameObject green;
	public GameObject blend;
	
	Vector3 trafficLightPosition;
	/// <summary>
	/// The light's resting Y, which fadeOutTrafficLight returns it to.
	/// </summary>
	float startPosition;

	string currentAction;
	
	float zPos;
	void Start () {
		startPosition = trafficLight.transform.localPosition.y;
	}
	
	/// <summary>
	/// Lights are only switched on here, and fadeIn clears them. For example, 60 shows red and
	/// yellow, and 100 hides both and shows green only.
	/// </summary>
	public void setPercent (float percent) {
		
		if (percent >= 0f) {
			red.SetActive (true);
		}

		if (percent >= 50f) {
			yellow.SetActive (true);
		}

		if (percent >= 100f) {
			red.SetActive (false);
			yellow.SetActive (false);
			green.SetActive (true);
		}
	}

	/// <summary>
	/// The screen stays active during "loadScene" so that it remains up while startScene runs.
	/// </summary>
	public void hideScreen () {
		if (currentAction != "loadScene") {
			gameObject.SetActive (false);
		}
	}
	
	public void fadeIn (string action) {
		
		red.SetActive (false);
		yellow.SetActive (false);
		green.SetActive (false);

		currentAction = action;

		LeanTween.alphaCanvas (bg, 0f, 0f);

		LeanTween.alphaCanvas ( bg, 1f, 0.25f ).setEase (LeanTweenType.easeOutQuad).setOnComplete (onFadeIn);
		gameObject.SetActive (true);
	}
	
	public void onFadeIn () {

		LeanTween.moveLocalY (trafficLight, -130, 0.3f).setEase (LeanTweenType.easeOutQuad);


		if (currentAction == "fadeOut") {

			InvokeRepeating ("fadeOutWithoutSaving", 0.1f, 0f);

		} else if (currentAction == "saveData") {

			InvokeRepeating ("setAction", 0.1f, 0f);

		} else if (currentAction == "loadScene") {

			// The longer 0.9 s delay gives the light's 0.3 s drop time to finish before the scene
			// load begins.
			InvokeRepeating ("preloadScene", 0.9f, 0f);
		}
		
	}

	void preloadScene () {
		intro.loadScene ();
	}

	void fadeOutWithoutSaving () {
		main.resetLevelPanel ();
		setPercent (0);
		InvokeRepeating ("setYellow", 0.5f, 0f);	
	}
	public void setYellow () {
		setPercent (50);
		InvokeRepeating ("setGreen", 0.5f, 0f);	
	}
	public void setGreen () {
		setPercent (100);
		InvokeRepeating ("fadeOutTrafficLight", 0.7f, 0f);		
	}
	
	/// <summary>
	/// Only "fadeOut" and "saveData" have an effect here. In the "saveData" path the screen stays
	/// up until startFadeOut is called.
	/// </summary>
	public void setAction () {
		
		if (currentAction == "fadeOut") {
			
			main.resetLevelPanel ();
			
		} else if (currentAction == "saveData") {
			
			main.startSaveData ();
		}
		
	}

	/// <summary>
	/// A delay of zero or less raises the light at once, and a positive delay schedules it.
	/// </summary>
	public void startFadeOut (float delay) {
		
		if (delay <= 0f) {
			fadeOutTrafficLight ();
		} else {
			
			InvokeRepeating ( "fadeOutTrafficLight", delay, 0f );		
		}
	}
	
	void fadeOutTrafficLight () {
		
		LeanTween.moveLocalY (trafficLight, startPosition, 0.3f).setEase (LeanTweenType.easeOutQuad).setOnComplete (fadeOutBG);
		
	}

	public void fadeOutBG () {
		LeanTween.alphaCanvas ( bg, 0f, 0.25f ).setEase (LeanTweenType.easeOutQuad).setOnComplete (onFadeOut);
	}
	
	public void onFadeOut () {
		
		if (currentAction == "loadScene") {
			
			InvokeRepeating ("startScene", 0.8f, 0f);
			
		} else {
			
			UI.setState (UI.State.levelOverview);

			hideScreen ();
		}
	}
	
	/// <summary>
	/// Removes the intro objects by name before opening the start page for the first time.
	/// </summary>
	void startScene () {

		Destroy (GameObject.Find ("IntroLoadingScreen"));
		Destroy (GameObject.Find ("IntroAnim"));
		Destroy (GameObject.Find ("IntroBg"));

		Main.openStartPageFirstTime ();
	}
}
