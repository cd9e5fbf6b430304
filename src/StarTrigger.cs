/*
 * A collectible star. When a vehicle or vehicle trigger enters it while no tool is active and no
 * vehicle is being touched, it counts one star, plays the explosion and the "stars" sound and
 * hides its image. Four seconds later it grows back and can be collected again. The enable flag
 * stops one pass from counting twice before then.
 */
using UnityEngine;
using System;

public class StarTrigger : MonoBehaviour
{
		public Transform parentTransform;
		public ParticleSystem explosionParticle;
		public ParticleSystem reanimationParticle;
		public GameObject image;
		private float width;
		private float scale;
		public Animator anim;
		private bool enable = true;
		public SpriteRenderer renderer;
		private Grid grid;

		
		// Use this for initialization
		void Start ()
		{
				width = renderer.bounds.size.x;
				
				// The image's starting x scale is the size reanimate grows back to.
				scale = image.transform.localScale.x;
				if (anim) {
						anim.Play ("BoosterDefault");
						// A random 0 to 1.5 second delay staggers the start of BoosterUp across
						// stars.
						var randomDelay = UnityEngine.Random.Range (0f, 1.5f);
						InvokeRepeating ("startAnim", randomDelay, 0f);
				}
		}
		
		
		public void init (Grid gr)
		{
				grid = gr;
				print (grid);
		}
		void startAnim ()
		{
				anim.Play ("BoosterUp");
		}
		
		public void setTriggerEvent ()
		{
				StarCounter.countStars (1);
				explosionParticle.Play ();
				image.SetActive (false);
				SoundFX.playSound ("stars");
				startReanimate (4);
		}
		
		public void reset ()
		{
				enable = true;
				image.SetActive (true);
		}
		
		public void startReanimate (float delay)
		{
				Invoke ("reanimate", delay);
		}
		
		void reanimate ()
		{
				enable = true;
				reanimationParticle.Play ();
				image.SetActive (true);
				// The image restarts at zero scale and grows back with an elastic ease over 0.8
				// seconds, with z going to 1.
				image.transform.localScale = new Vector3 (0, 0, 0);
				iTween.ScaleTo (
                image,
                iTween.Hash (
                "x", scale,
                "y", scale,
                "z", 1,
		                "easeType", iTween.EaseType.easeOutElastic,
                "time", 0.8f
				)
		        );
		}
		
		void OnTriggerEnter2D (Collider2D coll)
		{
				if (TouchManager.toolEnable == false && TouchManager.touchVehicle == false) {
						VehicleBase actor = coll.transform.GetComponent<VehicleBase> ();
						VehicleTrigger trigger = coll.transform.GetComponent<VehicleTrigger> ();
						
						
						if (actor || trigger) {
								// Only reanimate or reset set enable back to true, so overlapping
								// colliders count a single star.
								if (enable == true) {
										setTriggerEvent ();
										enable = false;
								}
						}
				}
		}

		public void deleteItem ()
		{
		}
}
