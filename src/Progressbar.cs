/*
 * Runs a loading overlay whose state lives in static fields shared by all callers. add stores
 * three callbacks and closes the pinhole. onClosePinhole then creates the "Progressbar" prefab if
 * none exists, finds its parts by child name, shows the next loader image, centres on the camera
 * and scales the holder in. After that the bar starts and the close callback runs. The bar reaches
 * 100 either from its own tween or from callers' setPercent. fadeOut then shrinks the holder, runs
 * the open callback and reopens the pinhole, whose completion runs the remove callback. Every
 * tween is owned by progressbarInstance's object, so stopFakeLoading cancels them all.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Progressbar : MonoBehaviour {
	
	public delegate void Callback();
	public static Callback closeCallback = null;
	public static Callback openCallback;
	public static Callback removeCallback;
	static GameObject instance;

	static GameObject holder;
	static Image face;
	static Image progressBase;
	static Image progressbar;

	static float currentPercent;

	static float fakePercent;
	static float fakeSpeed;
	static bool fadeToEnd;
	static bool isFakeLoading;

	static GameObject currentInstance;

	public static Progressbar progressbarInstance;
	/// <summary>
	/// Static, so the loader image rotates across uses. With three images the order is 0, 1, 2, 0.
	/// </summary>
	static int lastLoaderImageID = 0;

	public List <GameObject> images;
	public GameObject imageHolder;
	GameObject newImage;

	void Awake () {
		progressbarInstance = this;
	}
	void Start () {
		setImage ();

	}
	public static void deleteItem () {

		Destroy (progressbarInstance.newImage);
		Destroy (progressbarInstance.gameObject);
		Main.unloadUnusedAssets ();
		
	}

	/// <summary>
	/// images must be non-empty, because the index is read before it wraps.
	/// </summary>
	void setImage () {

		newImage = GameObject.Instantiate (images [lastLoaderImageID]);
		newImage.transform.SetParent (imageHolder.transform);
		newImage.transform.localScale = new Vector3 (1f, 1f, 1f);
		newImage.transform.localPosition = new Vector3 (0, 0, 0);

		if (lastLoaderImageID + 1 < images.Count) {
			lastLoaderImageID++;
		} else {
			lastLoaderImageID = 0;		
		}

		newImage.SetActive (true);
	}
	/// <summary>
	/// onClose runs once the bar has scaled in, onOpen before the pinhole opens, and onRemove after
	/// it opens. With loadingFake the bar runs 0→100 on its own over fakeSpeed seconds.
	/// </summary>
	public static void add (Callback onClose, Callback onOpen, Callback onRemove, bool loadingFake) {
		
		closeCallback = onClose;
		openCallback = onOpen;
		removeCallback = onRemove;
		isFakeLoading = loadingFake;
		Pinhole.closePinhole (onClosePinhole);
		UICamera.add ();
	}
	
	public static void onClosePinhole () {
		
		// Reset on every close, so a fake load always takes 60 seconds.
		fakeSpeed = 60;
		
		// setItems runs only when the prefab is created. If an object named "Progressbar" already
		// exists, the part references from the earlier creation are reused.
		if ( !GameObject.Find ("Progressbar") ) {
			
			instance = Instantiate ( Resources.Load ("GUI/Progressbar") ) as GameObject;
			instance.name = "Progressbar";
			
			currentInstance = instance;
			setItems ( instance.transform );
		}

		progressbarInstance.setImage ();

		holder.SetActive (false);
		holder.transform.localScale = new Vector3 (0, 0, 0);
		instance.transform.position = new Vector3 ( Camera.main.transform.position.x, Camera.main.transform.position.y , 0);

		LeanTween.delayedCall ( 0.3f, fadeIn );
		
	}
	
	static void fadeIn () {
		
		holder.SetActive (true);
		
		
		// The load starts together with closeCallback, so with no close callback the bar is never
		// started.
		LeanTween.scale ( holder, new Vector3 (1,1,1), 0.25f).setEase (LeanTweenType.easeOutQuad).setOnComplete ( () => {
			
			if ( closeCallback != null ) {
				
				LeanTween.delayedCall ( progressbarInstance.gameObject, 0.1f, setCloseCallback );
			}
			
		} );
		
	}
	
	static void setCloseCallback () {
		startLoad ();
		closeCallback ();
		
	}
	
	public static void fadeOut () {

		// With the intro camera the shrink tween is skipped and the pinhole opens at once.
		if (Camera.main.transform.name == "IntroCamera") {
			setOpenCallback ();
		}else {

			LeanTween.scale ( holder, new Vector3 (0,0,0), 0.25f).setEase (LeanTweenType.easeOutQuad).setDelay (0.15f).setOnComplete ( () => {

				LeanTween.delayedCall ( progressbarInstance.gameObject, 0.25f, setOpenCallback );
			} );

		}
	}
	
	static void setOpenCallback () {

		if ( openCallback != null ) {
			openCallback ();
		}
		
		openPinhole ();
		
	}
	
	public static void openPinhole () {
		
		holder.SetActive (false);
		
		setPercent (0);
		
		UICamera.remove ();
		Pinhole.openPinhole ( remove );
		
		
		
		// Recentres the camera at x and y zero, keeping its depth.
		if ( Camera.main ) {
			Camera.main.transform.position = new Vector3 ( 0, 0, Camera.main.transform.position.z);
		}
	}
	
	public static void remove () {
		
		if ( removeCallback != null ) {
			removeCallback ();
		}
		
	}
	
	/// <summary>
	/// Searches depth-first through all descendants. If names repeat, the last match found wins.
	/// </summary>
	static void setItems ( Transform parentTransform ) {
		
		foreach ( Transform t in parentTransform ) {
			
			if ( t.name == "progressbar" ) {
				
				progressbar = t.GetComponent <Image> ();
			}
			
			if ( t.name == "progressBase") {
				
				progressBase = t.GetComponent <Image> ();
			}
			
			if ( t.name == "face" ) {
				
				face = t.GetComponent <Image> ();
			}
			
			if ( t.name == "holder") {
				
				holder = t.gameObject;
			}
			
			setItems ( t );
		}
	}

	static void onFadeOut () {

		openCallback ();
	}
	
	static void startLoad () {
		
		setPercent (0);
		
		fadeToEnd = false;
		
		fakeLoading ();
	}
	
	/// <summary>
	/// Without fake loading, the shown value is capped by fakePercent, which a one-second tween
	/// drives from 0 to 100. For example, a fakePercent of 40 with a percent of 70 fills 0.4. A
	/// real 100 that arrives first sets fadeToEnd, so the remaining tween values are shown until
	/// 100. Any shown value of 100 or more triggers fadeOut again.
	/// </summary>
	public static void setPercent ( float percent ) {
		
		float targetVal = percent;
		
		if ( !isFakeLoading ) {
			
			if ( fakePercent < 100 || percent <= 100 && fakePercent < 150 ) {
				
				currentPercent = percent;
				
				targetVal = percent;
				
				if ( fakePercent < percent ) {
					targetVal = fakePercent;
				}
			}
			
			if ( percent >= 100 && fakePercent < 100 ) {
				
				fadeToEnd = true;
			}
			
		}
		
		progressbar.fillAmount = targetVal / 100;
		
		if ( targetVal >= 100 ) {
			
			fadeOut ();
		}
		
	}
	
	public static void stopFakeLoading () {
		
		LeanTween.cancel (progressbarInstance.gameObject);
		
	}
	
	/// <summary>
	/// Fake mode shows the tween directly over fakeSpeed seconds. Otherwise the tween only advances
	/// fakePercent over one second.
	/// </summary>
	static void fakeLoading () {
		
		if ( isFakeLoading ) {
			
			LeanTween.value ( progressbarInstance.gameObject, getFakePercent, 0f, 100f, fakeSpeed );
			
		} else {
			
			LeanTween.value ( progressbarInstance.gameObject, setFakePercent, 0f, 100f, 1f ).setOnComplete (onSetFakeLoadingComplete);
			
		}
		
	}
	
	static void setFakePercent (float value) {
		
		fakePercent = value;
		
		if ( fadeToEnd ) {
			
			setPercent (value);
			
		}
	}
	
	/// <summary>
	/// If real progress had already reached 100 when the tween ends, fakePercent moves past 100 and
	/// later values up to 100 are shown directly.
	/// </summary>
	static void onSetFakeLoadingComplete () {
		
		if ( currentPercent >= 100 ) {
			
			fakePercent = 101;
			fadeToEnd = true;
			
		}
		
	}
	
	static void getFakePercent (float value) {
		
		setPercent (value);
		
		
	}
	
	/// <summary>
	/// Drives the bar from 0 to 100 over 20 seconds through setPercent.
	/// </summary>
	public static void loadMoreApps () {
		
		LeanTween.value ( progressbarInstance.gameObject, readTriggerPosition, 0f, 100f, 20 );
		
	}
	
	public static void readTriggerPosition ( float val) {
		
		setPercent (val);
	}
}
