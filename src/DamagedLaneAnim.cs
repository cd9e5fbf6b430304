/*
 * Plays the assigned particle system when playParticle is called.
 */
using UnityEngine;

public class DamagedLaneAnim : MonoBehaviour
{
	public ParticleSystem particleSystem;

	public void playParticle(){
		particleSystem.Play();
	}
}
