/*
 * Hidden on start; when shown, it sits 30 pixels above the active vehicle's screen position as
 * seen by the overview camera.
 */
using UnityEngine;

public class CarPointer : MonoBehaviour {
	
	public Camera overviewCamera;
	
	void Start(){
		setActive(false);
	}
	
	public void setActive(bool active){
		gameObject.SetActive(active);
		if(active){
			Vector3 screenPoint = overviewCamera.WorldToScreenPoint(Main.touchManager.activeVehicle.transform.position);
			Vector3 pos = new Vector3(screenPoint.x, screenPoint.y+30, 0);
			transform.position = pos;
		}
	}
	
}
