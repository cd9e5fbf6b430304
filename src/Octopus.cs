using UnityEngine;
using Spine.Unity;
using UnityEngine.Events;

/// <summary>
/// A vehicle in the trigger makes the octopus play wtf after 0.35 s and throw the car 2.05 s later.
/// If the vehicle leaves first, the sequence stops and idle returns after 0.8 s.
/// </summary>
public class Octopus : MonoBehaviour
{
	//The water splash
	public ParticleSystem particle01;
	public ParticleSystem particle02;

	//Spine Skeleton Animation
	[HideInInspector]
	public SkeletonAnimation skeletonAnimation;

	//Renderer + Sorting issue
	[HideInInspector]
	public MeshRenderer renderer;
	public void Awake()
	{
		skeletonAnimation = GetComponent <SkeletonAnimation> ();
		renderer = GetComponent<MeshRenderer> ();

		// Set in Awake so the octopus draws on this layer at order 2 from the first frame.
		setToSortingLayer ("COLLIDERLayer");
		setSortingOder (2);
	}

	//Unity: Sorting Layer + Order in Layer -> Higher Z-Index (see next lines of code)
	public void setToSortingLayer(string layerName)
	{
		// Fetches the renderer itself, so this also works when called on its own.
		renderer = GetComponent<MeshRenderer> ();
		renderer.sortingLayerName = layerName;
	}

	public void setSortingOder(int id)
	{
		renderer.sortingOrder = id;
	}
	
	//Reset the vehicle
	public VehicleBase vehicle;

	//enable-boolean
	private bool enable = true; 

	//Start the trigger interaction
	void setTriggerEvent(VehicleBase veh)
	{
		vehicle = veh;
		CancelInvoke("reset");	//A reset pending from a cancelled sequence must not end this one
		// vehicle is stored here because throwCar reads it later.
		InvokeRepeating("startAnim", 0.35f, 0f);	//Call this method after a short delay of 0.35 seconds
	}

	//Start the action (Reset the vehicle)
	void startAnim() 
	{
		skeletonAnimation.state.SetAnimation (0, "wtf", false);
		InvokeRepeating ("throwCar", 2.05f, 0f);	//Call this method after 2.05 seconds
	}

	//Throw the vehicle back on the track
	void throwCar()
	{
		// Any direction other than "right" throws to the left. The vertical speed is replaced by
		// 80, while the horizontal speed changes by 40.
		if (vehicle.direction == "right") {
			vehicle.body.velocity = new Vector2 (vehicle.body.velocity.x + 40, 80);
		} else{
			vehicle.body.velocity = new Vector2 (vehicle.body.velocity.x - 40, 80);		}

		vehicle.frontWheelSprite.playWatersplashAnim ();
		vehicle.rearWheelSprite.playWatersplashAnim ();
	}
	
	//Stop the trigger interaction
	void reset() 
	{
		enable = true;
		skeletonAnimation.state.SetAnimation (0, "idle", true);	//Load spine model
	}

	//Stop the action (Reset the vehicle)
	void cancelAnimation() 
	{
		// Cancels pending startAnim and throwCar before scheduling reset, which CancelInvoke would
		// otherwise remove too.
		CancelInvoke ();
		InvokeRepeating("reset", 0.8f, 0f);

		vehicle.frontWheelSprite.playWatersplashAnim ();
		vehicle.rearWheelSprite.playWatersplashAnim ();

		// Turns the trigger back on at once, so a vehicle still inside can start a new sequence
		// before reset sets idle; that sequence cancels the pending reset.
		enable = true;	//Events occur only once
	}

	//Gets called when another Collider2D enters this trigger
	void OnTriggerEnter2D(Collider2D coll)
	{
		if (!TouchManager.toolEnable && !TouchManager.touchVehicle) {
			VehicleBase otherVehicle = coll.transform.GetComponent<VehicleBase> ();
			if (otherVehicle && enable) {	//Events occur only once
				enable = false;	//Events occur only once
				setTriggerEvent (otherVehicle);
			}
		}
	}
	
	//Gets called when another Collider2D stays within this trigger
	void OnTriggerStay2D(Collider2D coll) 
	{
		if (!TouchManager.toolEnable && !TouchManager.touchVehicle) {
			VehicleBase otherVehicle = coll.transform.GetComponent<VehicleBase> ();
			// This repeats Enter's check, so a vehicle already inside when enable returns to true
			// is caught.
			if (otherVehicle && enable) {	//Events occur only once
				enable = false;	//Events occur only once
				setTriggerEvent (otherVehicle); //Start the trigger interaction
			}
		}
	}

	//Gets called when another Collider2D exits this trigger
	void OnTriggerExit2D(Collider2D coll)
	{
		// touchVehicle is not checked here, so dragging the vehicle out still cancels.
		if (!TouchManager.toolEnable) {
			VehicleBase otherVehicle = coll.transform.GetComponent<VehicleBase> ();
			// Cancels only while a sequence is running.
			if (otherVehicle && !enable) {	//Events occur only once
				cancelAnimation();		//Stop the trigger interaction
			}
		}
	}
}
