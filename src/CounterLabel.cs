/*
 * Shows a "+value" label at the active vehicle's screen position, then floats it upward while it
 * scales in and fades out, and destroys it. It also launches up to three AnimatedStar copies from
 * the same start point.
 */
using UnityEngine;
using UnityEngine.UI;

public class CounterLabel : MonoBehaviour {
	
	public CanvasGroup canvasGroup;
	
	public Text plus01;
	public Text plus02;
	public Text label02;
	public Text label01;
	public GameObject starInstance;
	
	RectTransform rectTrans;
	
	public void init(int val){
		transform.localScale = new Vector3(1,1,1); 
		Vector3 vehiclePos = Main.touchManager.activeVehicle.transform.position;
		Vector3 screenPos = Camera.main.WorldToScreenPoint(vehiclePos);
		// Turns screen pixels into an offset from screen centre, e.g. a vehicle at (900, 300) on a
		// 1600x900 screen gives (100, -150).
		Vector3 targetPos = new Vector3(screenPos.x-Screen.width/2, screenPos.y-Screen.height/2, 0);
		
		rectTrans = transform.GetComponent<RectTransform>();
		rectTrans.anchoredPosition3D = targetPos;
		plus01.text = "+";
		plus02.text = "+";
		label01.text = val.ToString();
		label02.text = val.ToString();
		// Scale is set back to zero so the scale tween below grows the label in.
		transform.localScale = new Vector3(0,0,0); 
		
		LeanTween.scale(gameObject, new Vector3(1,1,1), 0.5f).setEase(LeanTweenType.easeOutCubic);
		
		// Only y is tweened, to 500 over one second. The label is destroyed 0.45 s after that,
		// about 1.45 s in, and the fade runs from 1 s to 1.3 s.
		LeanTween.value(gameObject, move, rectTrans.anchoredPosition.y, 500, 1).setEase(LeanTweenType.easeOutCubic).setOnComplete(
		()=>{
				LeanTween.delayedCall(gameObject, 0.45f, deleteLabel);
			});
		
		LeanTween.alphaCanvas(canvasGroup, 0, 0.3f).setEase(LeanTweenType.easeOutCubic).setDelay(1);
		
		// Caps the star count: val 5 spawns 3, val 2 spawns 2, and val 0 or below spawns none.
		int instanceCount = val;
		if(val > 3){ 
			instanceCount =3;
		}
		
		for(int i=0; i<instanceCount;i++){
			GameObject star = Instantiate(starInstance);
			AnimatedStar aniStar = star.transform.GetComponent<AnimatedStar>();
			RectTransform starTransform = star.transform.GetComponent<RectTransform>();
			// The prefab's own anchored position becomes the flight target; this is read before
			// reparenting and before init moves the star to the label's start point.
			aniStar.targetPosition = starTransform.anchoredPosition3D;
			star.transform.SetParent(transform.parent.transform);
			aniStar.init(targetPos, i);
		}
		
	}
	
	void move(float val){
		rectTrans.anchoredPosition = new Vector2(rectTrans.anchoredPosition.x, val);
	}
	
	void deleteLabel(){
		Destroy(gameObject);
	}
	
	
}
