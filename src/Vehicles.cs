/*
 * Static registry of the WheelVehicles in the scene. It is kept as a list plus an array snapshot,
 * vehicleList, which is rebuilt on every register, remove and reset. Other methods loop over the
 * list to switch between edit and game mode, sync wheels, or silence, hide or show vehicles.
 * Others delete or swap a vehicle while keeping an active vehicle for the touch manager and
 * camera.
 */
using UnityEngine;
using System.Collections.Generic;

public class Vehicles {

	public static List<WheelVehicle> vehicles = new List<WheelVehicle>();
	public static WheelVehicle[] vehicleList;

	public static void register( WheelVehicle item ){
		if (!vehicles.Contains (item)) {
			vehicles.Add (item);
		}
		// Rebuilt even when nothing changed, so vehicleList matches vehicles after each of these
		// calls.
		vehicleList = vehicles.ToArray ();
	}

	public static void remove( WheelVehicle item ){
		if (vehicles.Contains (item)) {
			vehicles.Remove (item);
		}
		vehicleList = vehicles.ToArray ();
	}

	public static void reset(){
		vehicles.Clear ();
		vehicleList = vehicles.ToArray ();
	}

	public static void setToEditMode(){
		foreach (WheelVehicle v in vehicles) {
			v.setToEditMode ();
		}
	}

	public static void setToGameMode(){
		foreach (WheelVehicle v in vehicles) {

			if (v.active) {
				v.setActive();
			} else {
				v.setInactive();
			}
		}
	}

	/// <summary>
	/// Matches vehicleName without regard to case. With duplicates the last match wins, and null
	/// means no match.
	/// </summary>
	public static WheelVehicle getVehicleInScene( string vehicleName ) {
		WheelVehicle foundVehicle = null;
		foreach (WheelVehicle v in vehicles) {
			if (v.vehicleName.ToLower() == vehicleName.ToLower()) {
				foundVehicle = v;
			}
		}
		return foundVehicle;
	}

	public static void syncWheels(){
		foreach (WheelVehicle v in vehicles) {
			v.syncWheels ();
		}
	}

	public static void deleteVehicle( WheelVehicle wheelVehicle ){
		// The last remaining vehicle is never deleted. If the deleted vehicle was the only active
		// one, the first remaining vehicle becomes active and the camera jumps to it.
		if (vehicles.Count > 1) {
			bool foundActiveVehicle = false;
			wheelVehicle.deleteVehicle ();
			Vehicles.remove (wheelVehicle);
			EditorPanelManager.setCarButtons ();
			foreach (WheelVehicle v in vehicles) {
				if (v.active) {
					foundActiveVehicle = true;
				}
			}

			if (!foundActiveVehicle) {
				WheelVehicle newActiveVehicle = vehicles [0];
				newActiveVehicle.setActiveInEditMode ();
				Main.cameraController.jumpToActiveVehicle (newActiveVehicle.transform.position);
			}
		}
	}

	public static void replaceVehicle( string newVehicleName ){
		Quaternion rotation = Main.touchManager.activeVehicle.transform.rotation;
		string dir = Main.touchManager.activeVehicle.direction;
		Vector3 pos = Main.touchManager.activeVehicle.transform.position;
		// pos moves down by the old vehicle's bottom offset and up by the new one's, so their
		// bottoms line up. For example, an old offset of -0.5 and a new one of -0.8 move a vehicle
		// at y 2 to y 2.3.
		pos.y -= Mathf.Abs (Main.touchManager.activeVehicle.bottom.transform.localPosition.y); 


		Main.touchManager.activeVehicle.deleteVehicle ();
		// activeVehicle can still be read after deleteVehicle because Unity's Destroy takes effect
		// at the end of the frame.
		Vehicles.remove (Main.touchManager.activeVehicle);
		WheelVehicle newActiveVehicle = Main.grid.addVehicle (newVehicleName);
		pos.y += Mathf.Abs (newActiveVehicle.bottom.transform.localPosition.y); 
		newActiveVehicle.transform.position = pos;
		// Only a left-facing vehicle is flipped, and direction is set before flipDirection runs.
		if (dir == "left") {
			newActiveVehicle.direction = dir;
			newActiveVehicle.flipDirection ();
		}  
		newActiveVehicle.transform.rotation = rotation;
		Main.touchManager.setActiveVehicle(newActiveVehicle);
		Main.cameraController.jumpToActiveVehicle (newActiveVehicle.transform.position);
	}

	public static void searchAndDeleteVehicle(string vehicleName){
		WheelVehicle existingWheelVehicle = getVehicleInScene (vehicleName);
		if (existingWheelVehicle) {
			Vehicles.remove (existingWheelVehicle);
			existingWheelVehicle.deleteVehicle ();
		}
	}

	public static void stopAllSounds(){
		foreach (WheelVehicle v in vehicles) {
			if (v.soundEngine) {
				v.soundEngine.setState (VehicleSoundEngine.State.silence);
			}
		}
	}

	public static void deactivateButtons(){
		// Loops over a copy, so destroyed entries, which compare equal to null in Unity, can be
		// removed from the list during the loop.
		foreach (WheelVehicle v in vehicles.ToArray ()) {
			if (v && !v.active) {
				v.swapSortingLayer (v.inactiveLayerName);
			} else if( v == null ){
				vehicles.Remove(v);
				vehicleList = vehicles.ToArray ();
			}
		}
	}

	public static void hideVehicles(){
		foreach (WheelVehicle v in vehicles) {
			v.gameObject.SetActive (false);
		}
	}

	public static void showVehicles(){
		foreach (WheelVehicle v in vehicles) {
			v.gameObject.SetActive (true);
		}
	}
}
