/*
 * Shows the end-of-mission panel. It slides up from one screen below the camera, takes the
 * mission's background colour and plays sounds. It then shows the animated content child named
 * after the mission, and slides its UI in 1.5 s later. deleteMission and replayMission slide the
 * panel back down; when the tween finishes, the animation is reset and the panel is hidden. Replay
 * reopens the start panel with the same mission and vehicle names, and its completion switches the
 * UI to the mission state. Each content child needs an "animation" child with a SkeletonAnimation.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using Spine.Unity.Examples;

public class MissionFinalPanel : MonoBehaviour {

	public SpriteRenderer circle;
	public SpriteRenderer bg;
	public GameObject contentHolder;
	public GameObject buttonClose;
	public GameObject ui;
	
	
	private float zPos;
	
	private Vector3 buttonPosition;
	
	void Start () {
		// This stored position is where fadeInUI moves the UI back to.
		buttonPosition = ui.transform.localPosition;
		
		gameObject.SetActive(false);
		hideContent();
	}
	
	public void hideContent(){
		foreach(Transform child in contentHolder.transform) {
			child.gameObject.SetActive(false);
			
		}
	}
	

	
	public void openPanel(){
		
		hideContent();
		
		resetAnimation();
		
		MissionColors.setColorTheme(Main.missionManager.missionName);
		
		bg.color = MissionColors.panelBG;
		

		
		gameObject.SetActive(true);
		
		Vector2 cameraSize = Utils.getScreenSize();

		// The UI starts one and a half screen heights down; for a screen 10 units high its y is
		// -15.
		ui.transform.localPosition = new Vector3(ui.transform.localPosition.x,-(cameraSize.y+cameraSize.y/2),0);
		
		// The panel starts one screen height below the camera, then tweens to the camera's y over
		// 0.3 s.
		transform.position = new Vector3(Camera.main.transform.position.x,Camera.main.transform.position.y-cameraSize.y,transform.position.z);
		LeanTween.moveLocalY(gameObject, Camera.main.transform.position.y, 0.3f).setEase(LeanTweenType.easeOutQuad).setOnComplete(onFadeIn);
		
		SoundFX.playSound("gui_swoosh");
		SoundFX.playSound("gui_swoosh");
		SoundFX.playSound("Applaus");
		SoundFX.stopSound(Main.missionManager.missionName+"Atmo");
		
	}
	
	void onFadeIn(){
		
		foreach(Transform child in contentHolder.transform) {
			if (child.name == Main.missionManager.missionName)
			{

				SkeletonAnimation skeletonAnimation = child.Find("animation").GetComponent<SkeletonAnimation>();
				// The idle animation loops until resetAnimation sets "start" again without
				// looping, ready for the next time the panel opens.
				skeletonAnimation.state.SetAnimation(0, "idle", true);
				
				
				child.gameObject.SetActive(true);
				
				child.gameObject.SetActive(true);
				
			}

		}
		
		InvokeRepeating("fadeInUI",1.5f, 0);

	}
	
	public void fadeInUI(){
		LeanTween.moveLocalY(ui.gameObject, buttonPosition.y, 0.5f).setEase(LeanTweenType.easeOutQuad);
	}
	
	
	public void deleteMission(){
		hideContent();
		
		Vector2 cameraSize = Utils.getScreenSize();

		LeanTween.moveLocal(gameObject, new Vector3(transform.position.x,Camera.main.transform.position.y-cameraSize.y,zPos), 0.3f).setEase(LeanTweenType.easeInQuad).setOnComplete(onDeleteMission);

		
		// The mission manager is told at once; onDeleteMission tells it again when the slide
		// finishes.
		Main.missionManager.deleteMission();
		
		SoundFX.playSound("gui_swoosh");
	}
	
	public void onDeleteMission(){
		resetAnimation();
		Main.missionManager.onDeleteMission();
		gameObject.SetActive(false);
	}
	
	public void replayMission(){
		hideContent();
		
		Vector2 cameraSize = Utils.getScreenSize();
		
		LeanTween.moveLocal(gameObject, new Vector3(transform.position.x,Camera.main.transform.position.y-cameraSize.y,zPos), 0.3f).setEase(LeanTweenType.easeInQuad).setOnComplete(onReplayMission);
		
		// Both names are read before deleteMission and passed to openStartPanel.
		string missionName = Main.missionManager.missionName;
		string vehicleName = Main.missionManager.vehicleName;
		Main.missionManager.deleteMission();
		Main.missionManager.openStartPanel(missionName,vehicleName,-1000f,transform.position,true);
		
		SoundFX.playSound("gui_swoosh");
		
		SoundFX.playSound(Main.missionManager.missionName+"Atmo");
	}
	
	
	public void onReplayMission(){
		resetAnimation();
		UI.setState(UI.State.mission);
		
		// Marks the UI panel as closed for touch handling before the mission restarts.
		Main.touchManager.setOpenUIPanel(false);
		hideContent();
		gameObject.SetActive(false);
		Main.missionManager.replayMission();
	}

	private void resetAnimation(){
		foreach(Transform child in contentHolder.transform) {
			if (child.name == Main.missionManager.missionName)
			{
				SkeletonAnimation skeletonAnimation = child.Find("animation").GetComponent<SkeletonAnimation>();
				skeletonAnimation.state.SetAnimation(0, "start", false);

			}
		}
	}
}
