/*
 * On release, asks the mission manager to open the start panel for this mission and vehicle at
 * this object's world position.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MissionSelectionButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	
	public string missionName;
	public string vehicleName;

	/// <summary>
	/// Left empty but required: Unity sends OnPointerUp only to an object that handles
	/// OnPointerDown.
	/// </summary>
	public void OnPointerDown (PointerEventData eventData)
	{
	}

	public void OnPointerUp (PointerEventData eventData)
	{
		Vector3 screenPos = Camera.main.WorldToScreenPoint (transform.position);
		print (screenPos);
		Main.missionManager.openStartPanel (missionName, vehicleName,-1000f, transform.position, false);
	}
}
