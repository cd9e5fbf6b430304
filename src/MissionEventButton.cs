/*
 * setIcon tints the border and face with the mission theme. It shows only the icon child named
 * after the mission, in the theme's icon colour. Press and release first cancel running tweens on
 * all three parts, so a quick release overrides a press animation that has not finished. setEnable
 * starts an endless pulse of the whole button, in which scaleIn and scaleOut start each other when
 * done. The pulse runs until stopScale or setEnable cancels it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Spine.Unity;

/// <summary>
/// Adds press feedback and an idle pulse to a mission button.
/// Its press and release start and stop the mission event through the mission manager.
/// </summary>
public class MissionEventButton : MonoBehaviour,IPointerDownHandler, IPointerUpHandler {

	
	public Transform iconHolder;
	public Image buttonBorder;
	public Image buttonFace;
	
	


	public void setIcon(string missionName){
		
		MissionColors.setColorTheme(missionName);
		
		buttonBorder.color = MissionColors.bottonBorder;
		buttonFace.color = MissionColors.bottonFace;
		
		foreach(Transform child in iconHolder.transform) {
			if(child.name != missionName) {
				
				child.gameObject.SetActive(false);
			}else{
				child.gameObject.SetActive(true);
				child.GetComponent<Image>().color = MissionColors.bottonIcon;
			}
		}
	}
	
	
	public void OnPointerDown (PointerEventData eventData){
		
		killTweens();
		
		// The border waits 0.05 s, then grows over 0.3 s; the face grows and the icon shrinks
		// within 0.05 s.
		LeanTween.scale(buttonBorder.gameObject,  new Vector3(1.18f,1.18f,1.18f), 0.3f).setEase(LeanTweenType.easeOutQuart).setDelay(0.05f);
		LeanTween.scale(buttonFace.gameObject,  new Vector3(1.15f,1.15f,1.15f), 0.05f).setEase(LeanTweenType.easeOutCirc);
		LeanTween.scale(iconHolder.gameObject,  new Vector3(0.7f,0.7f,0.7f), 0.05f).setEase(LeanTweenType.easeOutCirc);
		Main.missionManager.startMissionEvent();
	}
	
	
	public void OnPointerUp (PointerEventData eventData){
		
		killTweens();
		
		LeanTween.scale(buttonBorder.gameObject,  new Vector3(1f,1f,1f), 0.2f).setEase(LeanTweenType.easeOutQuart).setDelay(0.05f);
		LeanTween.scale(buttonFace.gameObject,  new Vector3(1f,1f,1f), 0.2f).setEase(LeanTweenType.easeOutCirc);
		LeanTween.scale(iconHolder.gameObject,  new Vector3(1f,1f,1f), 0.2f).setEase(LeanTweenType.easeOutCirc);
		Main.missionManager.stopMissionEvent();
	}
	
	
	void killTweens(){
		LeanTween.cancel(buttonBorder.gameObject);
		LeanTween.cancel(buttonFace.gameObject);
		LeanTween.cancel(iconHolder.gameObject);
	}
	
	public void showButton(){
		gameObject.SetActive(true);
	}

	public void hideButton(){
		gameObject.SetActive(false);
	}


	public void stopScale(){
		LeanTween.cancel(gameObject);
	}
	
	public void setEnable(){
		// Cancelling first keeps two pulse chains from running at once.
		LeanTween.cancel(gameObject);
		scaleIn();
	}
	
	void scaleIn(){
		LeanTween.scale(gameObject,  new Vector3(1.15f,1.15f,1.15f), 0.6f).setOnComplete(scaleOut);
	}
	void scaleOut(){
		LeanTween.scale(gameObject,  new Vector3(1f,1f,1f), 0.3f).setOnComplete(scaleIn);
	}
}
