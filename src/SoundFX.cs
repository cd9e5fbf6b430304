/*
 * Static helpers that control sounds by name under a scene object called "SFX". They search two
 * levels: each child of SFX is a group, and each child of a group may hold an AudioSource. Every
 * call walks the whole hierarchy and acts on every match, so sources sharing a name all respond,
 * and a name with no match does nothing. The loop helpers pass the call on to a Loop component on
 * the matching object.
 */
using UnityEngine;

public class SoundFX : MonoBehaviour {

	public static void playSound (string soundName) {

		foreach (Transform type in GameObject.Find("SFX").transform) {
			foreach (Transform child in type) {

				AudioSource source = child.GetComponent<AudioSource>();

				if (source) {
					if(child.name == soundName) {
						// Play restarts a source that is already playing from the beginning.
						source.Play();
					}
				}
			}
		}
	}

	public static void playSoundAndSetVolume (string soundName, float volume) {
		foreach (Transform type in GameObject.Find("SFX").transform) {
			foreach (Transform child in type) {
				AudioSource source = child.GetComponent<AudioSource>();
	
				if(source)
				{
					if(child.name == soundName)
					{
						// A playing source keeps both its volume and its position. Volume is set
						// only when the sound starts fresh.
						if(!source.isPlaying)
						{
							source.volume = volume;
							source.Play();
						}
					}
				}
			}
		}
	}

	public static void stopSound (string soundName) {
		foreach (Transform type in GameObject.Find("SFX").transform) {
			foreach (Transform child in type) {
				AudioSource source = child.GetComponent<AudioSource>();
				
				if(source)
				{
					if(child.name == soundName)
					{
						source.Stop();
					}
				}
			}
		}
	}

	public static void pitchSound (string soundName, float val) {
		foreach (Transform type in GameObject.Find("SFX").transform) {
			foreach (Transform child in type) {
				AudioSource source = child.GetComponent<AudioSource>();
				
				if(source)
				{
					if(child.name == soundName)
					{
						// Pitch changes at once, with no tween, and stays until set again.
						source.pitch = val;
					}
				}
			}
		}
	}

	public static void playSingleSound (string soundName, bool forcePlay) {
		foreach (Transform type in GameObject.Find("SFX").transform) {
			foreach (Transform child in type) {
				AudioSource source = child.GetComponent<AudioSource>();
				
				if(source)
				{
					if(child.name == soundName)
					{
						// With forcePlay false a playing sound is left alone. With true it
						// restarts, as playSound does.
						if( !source.isPlaying || forcePlay)
						{
							source.Play();
						}

					}
				}
			}
		}
	}

	public static void fadeOutLoop (string soundName) {
		foreach (Transform type in GameObject.Find("SFX").transform) {
			foreach (Transform child in type) {
				AudioSource source = child.GetComponent<AudioSource>();
				
				if(source)
				{
					if(child.name == soundName)
					{
						// A matching source with no Loop on the same object is skipped.
						Loop loop = source.transform.GetComponent<Loop>();
						if(loop)
						{
							loop.fadeOut();
						}
					}
				}
			}
		}
	}
	
	public static void fadeLoopToSoftVolume (string soundName) {
		foreach (Transform type in GameObject.Find("SFX").transform) {
			foreach (Transform child in type) {
				AudioSource source = child.GetComponent<AudioSource>();
				
				if(source)
				{
					if(child.name == soundName)
					{
						Loop loop = source.transform.GetComponent<Loop>();
						if(loop)
						{
							loop.fadeToSoftVolume();
						}
					}
				}
			}
		}
	}

	public static void fadeInLoop (string soundName) {
		foreach (Transform type in GameObject.Find("SFX").transform) {
			foreach (Transform child in type) {
				AudioSource source = child.GetComponent<AudioSource>();
				
				if(source)
				{
					if(child.name == soundName)
					{
						Loop loop = source.transform.GetComponent<Loop>();
						if(loop)
						{
							loop.fadeIn();
						}
					}
				}
			}
		}
	}
}
