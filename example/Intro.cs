// The start, continued: the intro scene the app starts with, which loads the game scene ("Game", built
// by build()) behind the progress bar, and the progress bar's prefabs that the intro and more apps use.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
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
		progressbar();
		GameObject cameraObject = new GameObject("IntroCamera");
		cameraObject.SetActive(false);
		cameraObject.tag = "MainCamera";
		cameraObject.transform.position = new Vector3(0, 0, -20);
		add<Camera>(cameraObject);
		add<AudioListener>(cameraObject);
		add<Pinhole>(cameraObject).autoClose = false;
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

	/// <summary>
	/// GUI/Progressbar (Progressbar with its loader images, holder and progressbar image) and
	/// GUI/UICamera: blank placeholders.
	/// </summary>
	static void progressbar() {
		GameObject bar = new GameObject("Progressbar");
		Host.setPrefab("GUI/Progressbar", bar);
		Progressbar p = add<Progressbar>(bar);
		GameObject holder = make("holder", bar.transform);
		p.imageHolder = make("ImageHolder", holder.transform);
		add<Image>(make("progressbar", holder.transform));
		p.images = new List<GameObject> { make("LoaderImage", bar.transform, false) };
		GameObject uiCamera = new GameObject("UICamera");
		Host.setPrefab("GUI/UICamera", uiCamera);
		add<Camera>(uiCamera);
	}
}
