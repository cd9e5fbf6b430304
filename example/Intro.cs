// The start, continued: the intro scene the app starts with, which loads the game scene ("Game", built
// by build()) behind the progress bar.
using UnityEngine;
using Spine.Unity;

public static partial class Example {

	static Intro intro;		// while it lives, the game scene is loaded by it

	/// <summary>
	/// The intro scene as the app ships it: the intro camera (the main camera until Main.toggleCameras,
	/// with the pinhole the progress bar closes) and the Intro object with its animation and sounds.
	/// Intro.Start runs it: BundleSettings, the animation, then the game scene behind the progress bar.
	/// </summary>
	public static void buildIntro() {
		Host.setScene("Game", build);
		// The progress bar's prefabs, which the intro loads before the game scene is there.
		prefabs = new GameObject("Prefabs").transform;
		prefabs.gameObject.SetActive(false);
		guiPrefabs();
		GameObject cameraObject = new GameObject("IntroCamera");
		cameraObject.SetActive(false);
		cameraObject.tag = "MainCamera";
		cameraObject.transform.position = new Vector3(0, 0, -20);
		add<Camera>(cameraObject);
		add<AudioListener>(cameraObject);
		Pinhole pinhole = add<Pinhole>(cameraObject);
		pinhole.autoClose = false;
		pinhole.shader = new Shader();
		GameObject introObject = new GameObject("Intro");
		introObject.SetActive(false);
		add<SkeletonAnimation>(introObject);
		intro = add<Intro>(introObject);
		intro.introCamera = cameraObject;
		intro.atmo = add<AudioSource>(make("Atmo", introObject.transform));
		intro.swoosh = add<AudioSource>(make("Swoosh", introObject.transform));
		intro.cyralia = add<AudioSource>(make("Cyralia", introObject.transform));
		cameraObject.SetActive(true);
		introObject.SetActive(true);
	}
}
