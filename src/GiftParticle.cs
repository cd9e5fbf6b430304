/*
 * Plays the attached particle system and destroys the object two seconds later.
 */
using UnityEngine;

public class GiftParticle : MonoBehaviour {
	
	public GiftParticle(){}
	
	public void init(){
		ParticleSystem particle = transform.GetComponent<ParticleSystem>();
		particle.Play();
		
		LeanTween.delayedCall(gameObject, 2,deleteItem);
	}
	
	void deleteItem(){
		Destroy(gameObject);
	}
	
}
