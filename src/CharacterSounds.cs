/*
 * Picks and plays one voice clip for each character event. setState chooses a clip list by state
 * and, for every list except selection, steps a per-list index round-robin through getNextID. It
 * then plays the clip on the one shared AudioSource.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterSounds : MonoBehaviour
{

		public enum State
		{
				selection,
				start,
				airtime,
				salto,
				cloud,
				hit,
				angry
		};
		public AudioSource audioSource;
		public List<AudioClip> selection;
		public List<AudioClip> airtime;
		public List<AudioClip> salto;
		public List<AudioClip> cloud;
		public List<AudioClip> hit;
		public List<AudioClip> angry;
		/// <summary>
		/// Each list's index starts at 0, and getNextID steps past it before playing, so with three
		/// clips the first one played is index 1 and index 0 comes only after wrapping.
		/// </summary>
		private int lastSelectionID = 0;
		private int lastAirtimeID = 0;
		private int lastSaltoID = 0;
		private int lastCloudID = 0;			
		private int lastHitID = 0;
		private int lastAngryID = 0;
		private int currentSoundID;
		public State state;
	
		/// <summary>
		/// The start state has no case, and an empty list leaves currentClip null, so both play
		/// nothing. Selection always plays its first clip.
		/// </summary>
		public void setState (State newState)
		{
				AudioClip currentClip = null;
				switch (newState) {
				case State.selection:
						if (selection.Count > 0) {
								currentClip = selection [0];
								lastSelectionID = currentSoundID;
						}
						break;
				case State.airtime:
						if (airtime.Count > 0) {
								// getNextID writes its result to currentSoundID, so that field must
								// be read straight after the call.
								getNextID (lastAirtimeID, airtime.Count);
								currentClip = airtime [currentSoundID];
								lastAirtimeID = currentSoundID;
						}
						break;
				case State.salto:
						if (salto.Count > 0) {
								getNextID (lastSaltoID, salto.Count);
								currentClip = salto [currentSoundID];
								lastSaltoID = currentSoundID;
						}
						break;
				case State.cloud:
						if (cloud.Count > 0) {
								getNextID (lastCloudID, cloud.Count);
								currentClip = cloud [currentSoundID];
								lastCloudID = currentSoundID;
						}
						break;
				
				case State.hit:
						if (hit.Count > 0) {
								getNextID (lastHitID, hit.Count);
								currentClip = hit [currentSoundID];
								lastHitID = currentSoundID;
						}
						break;
				
				case State.angry:
						if (angry.Count > 0) {
								getNextID (lastAngryID, angry.Count);
								currentClip = angry [currentSoundID];
								lastAngryID = currentSoundID;
						}
						break;
						
						
				}
				
				if (currentClip) {
						playSound (currentClip);
				}

		}
		
		/// <summary>
		/// Steps one past lastID and wraps to 0 at the end. With 3 clips, last 0 gives 1 and last 2
		/// gives 0. Callers read the result from currentSoundID.
		/// </summary>
		void getNextID (int lastID, int listCount)
		{
				if (lastID < listCount - 1) {
						currentSoundID = lastID + 1;
						lastID = currentSoundID;
				} else {
						currentSoundID = 0;
						lastID = 0;
				}
		}
		
		void playSound (AudioClip audioClip)
		{
				// Stopping first lets a new state cut off the line still playing instead of
				// overlapping it.
				audioSource.Stop ();
				audioSource.clip = audioClip;
				audioSource.Play ();
		}
	

}
