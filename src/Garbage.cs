/*
 * A garbage piece to collect. When the collider named PickerCollider enters its trigger, it hides
 * itself, plays its particle effect and tells its MissionItem that catching has started.
 */
using UnityEngine;

public class Garbage : MonoBehaviour {

	public Collider2D coll;
	public MissionItem missionItem;

	public GameObject image;
	public ParticleSystem particle;

	// Use this for initialization
	void Start () {

		coll.enabled = false;
	

		deactivate();

	}
	
	public void activate(){
		
		coll.enabled = true;
		image.SetActive (true);
		
	}
	

	public void deactivate(){
		
		coll.enabled = false;

		image.SetActive(false);
		
	}



	void OnTriggerEnter2D(Collider2D coll){

		if (coll.name == "PickerCollider"){

			deactivate();

			particle.Play();

			missionItem.startCatchItem();
		}
	}
}
