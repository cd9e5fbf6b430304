/*
 * Fades one looping AudioSource between silence, a soft level and the volume it had at Awake, with
 * a one-second LeanTween value tween. Every fade first cancels all tweens on this object, so a
 * newer call replaces a running fade.
 */
using UnityEngine;

public class Loop : MonoBehaviour
{
		public AudioSource audioSource;
		public float softVolume;
		private float defaultVolume;
		bool playFirstTime = true;
		void Awake ()
		{
				defaultVolume = audioSource.volume;
		}
		public void fadeOut ()
		{
				LeanTween.cancel (gameObject);
				LeanTween.value (gameObject, audioSource.volume, 0, 1).setOnUpdate (setVolume).setOnComplete (() => {
						audioSource.Pause ();
				});
		}
	
		public void fadeToSoftVolume ()
		{
				LeanTween.cancel (gameObject);
				// A stopped loop restarts from volume 0, so the soft fade rises from silence.
				if (!audioSource.isPlaying) {
						audioSource.Play ();
						audioSource.volume = 0;
				}
				
				LeanTween.value (gameObject, audioSource.volume, softVolume, 1).setOnUpdate (setVolume);
		}
		public void fadeIn ()
		{
				LeanTween.cancel (gameObject);
				// The first fade-in starts the clip, and later ones resume where fadeOut paused
				// it.
				if (playFirstTime) {
						playFirstTime = false;
						audioSource.Play ();
				} else {
						audioSource.UnPause ();
				}
				LeanTween.value (gameObject, audioSource.volume, defaultVolume, 1).setOnUpdate (setVolume);
		}
		public void setVolume (float volume)
		{
				audioSource.volume = volume;
		}

}
