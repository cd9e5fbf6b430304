using UnityEngine;

/// <summary>
/// Shows the active stone for 1.5 s when a vehicle enters, then swaps back.
/// </summary>
public class Stone : MonoBehaviour 
{
	//Two variations of the stone, one will appear the other one will disappear
	public GameObject inactive;
	public GameObject active;

	//enable-boolean
	private bool enable = true;	//Events occur only once

	//Call this method at the first frame when the script gets enable (before Update)
	void Start() 
	{
		// Start always forces the inactive look, whatever the scene set.
		setInactive ();
	}
	
	//Gets called when another Collider2D enters this trigger
	void OnTriggerEnter2D(Collider2D coll)
	{
		if (enable && !TouchManager.toolEnable) {	//Events occur only once
			VehicleBase veh = coll.transform.GetComponent<VehicleBase>();
			if (veh) {
				enable = false;	//Events occur only once
				setActive();	
			}
		}
	}

	//Swap the inactive stone (blink stone) with the active stone
	void setActive() 
	{
		inactive.SetActive (false);
		active.SetActive (true);
		// enable stays false until setInactive, so entries during the 1.5 s are ignored.
		LeanTween.delayedCall (gameObject, 1.5f, setInactive);	//Call this method after the blinking of the stone is completed
	}

	//Reset stone
	void setInactive() 
	{
		enable = true;	//Events occur only once
		inactive.SetActive (true);
		active.SetActive (false);
	}
}
