/*
 * Breaks a lane under a vehicle and later repairs it. The first vehicle or wheel to enter latches
 * enter, and 0.25 seconds later destroyLane disables the lane collider and plays the break
 * animation and sound. After reanimationTime seconds, setDefaultState restores the idle animation,
 * the collider and the latch, and plays the repair sound.
 */
using UnityEngine;
public class DamagedLane : MonoBehaviour
{
	public ColliderItem colliderItem;
	public Collider2D laneCollider;
	public Animator anim;
	public AudioSource breakSound;
	public AudioSource reanimateSound;
	public float reanimationTime = 60;

	public bool enter;
	bool isInit;

	void Awake(){
		init ();
	}
	void init(){
		// Cancelling first drops any pending break or repair call, so a restore never overlaps a
		// scheduled one.
		LeanTween.cancel (gameObject);
		anim.Play("street damaged idle");
		laneCollider.enabled = true;
		enter = false;
	}

	public void setDefaultState(){
		init ();
		reanimateSound.Play();
	}
	void destroyLane(){
		LeanTween.cancel (gameObject);

		laneCollider.enabled = false;
		anim.Play("street_damaged");
		breakSound.Play();
		LeanTween.delayedCall (gameObject, reanimationTime, setDefaultState);
	}
	private void OnTriggerEnter2D (Collider2D coll)
	{
		if (!TouchManager.toolEnable && !TouchManager.touchVehicle) {
			VehicleBase vehicle = coll.transform.GetComponent<VehicleBase> ();
			VehicleWheel vehicleWheel = coll.transform.GetComponent<VehicleWheel>();
			if ((vehicle || vehicleWheel) && enter == false) {
				enter = true;
				LeanTween.delayedCall (gameObject, 0.25f, destroyLane);
			}
		}
	}
    
}
