/*
 * Wraps one vehicle AudioSource for the vehicle sound engine. It fades volume and pitch with
 * LeanTween tweens on this object and calls back into VehicleSoundEngine to change its state or
 * restart idle. init must run first, because every other method uses the source, engine and
 * defaults it stores.
 */
using UnityEngine;

public class SoundClip : MonoBehaviour
{
		public AudioSource sound;
		public float defaultVolume;
		public float defaultPitch;
		public float maxPitch;
		public float currentVolume;
		private VehicleSoundEngine soundEngine;
		public enum State
		{
				start,
				idle,
				accelerate,
				drive,
				hit,
				jumpUp,
				jumpDown
		};
		public State state;

		/// <summary>
		/// The source's volume and pitch at this moment become the defaults that stop and
		/// setToDefaultProps restore.
		/// </summary>
		public void init (VehicleSoundEngine engine, AudioSource audio, float pitchMax)
		{
				soundEngine = engine;
				sound = audio;
				maxPitch = pitchMax;
				defaultVolume = sound.volume;
				defaultPitch = sound.pitch;

				currentVolume = defaultVolume;
		}
		
		public void setToDefaultProps ()
		{
				sound.volume = defaultVolume;
				sound.pitch = defaultPitch;
		}
		
		public void play ()
		{
				sound.Play ();
		}
		
		public void playAccelerate ()
		{
				LeanTween.cancel (gameObject);
				sound.Play ();
				if (sound.isPlaying) {
						sound.volume = currentVolume;
				} else {
						sound.volume = defaultVolume;
				}
				
				// The tween runs from currentVolume, the last level a fade wrote, back to
				// defaultVolume over 0.8 seconds, so a sound caught mid-fade recovers without a
				// jump.
				LeanTween.value (gameObject, currentVolume, defaultVolume, 0.8f).setOnUpdate (fadeToValue);
		}
		
		public void stop ()
		{
				sound.Stop ();
				stopTween ();
				setToDefaultProps ();
		}
		
		
		public void stopTween ()
		{
				LeanTween.cancel (gameObject);
		}

		public void fadeIn (float speed)
		{
				sound.volume = 0;
				// When the fade ends on a clip whose state is drive, the engine is switched to
				// drive and accelerate starts the pitch ramp.
				LeanTween.value (gameObject, 0, defaultVolume, speed).setOnUpdate (fadeToValue).setOnComplete (() => {
						if (state == State.drive) {
								soundEngine.state = VehicleSoundEngine.State.drive;
								accelerate ();
						}
				});
				sound.Play ();
		}
		
		//simple fade for idle sound without lowering the pitch
		public void fadeInToIdle ()
		{
				// A source already playing keeps its volume. A silent one fades from 0 to two
				// thirds of its default over 0.2 seconds.
				if (!sound.isPlaying) {
						sound.volume = 0;
						LeanTween.value (gameObject, 0, defaultVolume / 1.5f, 0.2f).setOnUpdate (fadeToValue).setOnComplete (() => {
				});
				}
				

				sound.Play ();
		}


		/// <summary>
		/// Each call takes one small step, so it ramps down only when called repeatedly.
		/// </summary>
		public void pitchDownToIdle ()
		{

				if (soundEngine.enableDeccelerate) {
						
						// Pitch and volume fall 0.01 per call while pitch stays above about 0.42.
						// For example, 0.43 passes because 0.41 > 0.4, and drops to 0.42, where
						// the check then fails.
						if (sound.pitch - 0.02f > 0.4f) {
								sound.pitch -= 0.01f;
								sound.volume -= 0.01f;
						}
						// Below 30 units of x speed, volume falls a further 0.02 per call until
						// the next step would reach 0, then the clip stops. Idle is restarted on
						// each of these calls.
						if (Mathf.Abs (soundEngine.wheelVehicle.body.velocity.x) < 30) {
								if (sound.volume - 0.02f > 0) {
										sound.volume -= 0.02f;
								} else {
										stop ();
								}
								soundEngine.restartIdle ();
						}

						// Hands over to idle once this clip is silent and idle plays at its full
						// default volume.
						if (!sound.isPlaying && soundEngine.idleClip.sound.isPlaying && soundEngine.idleClip.sound.volume >= soundEngine.idleClip.defaultVolume) {
								soundEngine.setState (VehicleSoundEngine.State.idle);
						}
						
				} else {
						// Without deceleration only volume falls, 0.012 per call. The clip stops
						// and switches the engine to idle once its pitch is at or below 0.51.
						if (sound.pitch - 0.01f > 0.5f) {
						} else {
								stop ();
								soundEngine.setState (VehicleSoundEngine.State.idle);
						}
				
						sound.volume -= 0.012f;
				}
		}
		
		/// <summary>
		/// Fades from the current volume to 0 and then calls stop, which restores the defaults. A
		/// source that is not playing is left untouched.
		/// </summary>
		public void fadeOut (float speed)
		{
				LeanTween.cancel (gameObject);
				if (sound.isPlaying) {
						stopTween ();
				
						LeanTween.value (gameObject, sound.volume, 0, speed).setOnUpdate (fadeToValue).setOnComplete (() => {
								stop ();
						});
				}
		}
		
		
		/// <summary>
		/// Volume tween callback that also stores the level in currentVolume, which playAccelerate
		/// fades back from.
		/// </summary>
		public void fadeToValue (float val)
		{
				sound.volume = val;
				currentVolume = sound.volume;
		}
		
		/// <summary>
		/// Each step ramps pitch up 0.5 over 2 seconds and calls itself on completion. Above the
		/// default, the pitch first drops 0.35. With default 1 and max 2, pitch goes 1.5, 1.65,
		/// 1.8, 1.95, then is set to 2. Nothing happens while the engine is flying.
		/// </summary>
		void accelerate ()
		{
				if (soundEngine.state != VehicleSoundEngine.State.flying) {
						
						if (sound.pitch > defaultPitch) {
								sound.pitch -= 0.35f;
						}
				
						float targetPitch = sound.pitch + 0.5f;
						
						if (targetPitch <= maxPitch) {
				
								LeanTween.value (gameObject, sound.pitch, targetPitch, 2).setOnUpdate (pitchToValue).setOnComplete (() => {
										accelerate ();
								});
						} else {
								sound.pitch = maxPitch;
						}
				}
		}
		
		public void pitchSound (float val)
		{
				
				// Cancelling stops every tween on this object, including volume fades and the
				// accelerate chain, before pitch glides to val over 0.4 seconds.
				LeanTween.cancel (gameObject);
				LeanTween.value (gameObject, sound.pitch, val, 0.4f).setOnUpdate (pitchToValue);
		}
		
		public void pitchToValue (float val)
		{
				if (sound.pitch != val) {
						sound.pitch = val;
				}
		}
}
