/*
 * Keeps one character's sound set loaded at a time, as a child of the engine object, and passes
 * state changes on to it. setState reads the active vehicle's driver name. It has setItem destroy
 * a set with a different name and instantiate the named prefab from Resources, then plays the clip
 * for the state.
 */
using UnityEngine;

public class CharacterSoundEngine : MonoBehaviour
{
	
		public CharacterSounds cyralia;
		public CharacterSounds hinnerk;
		public CharacterSounds hansen;
		public CharacterSounds emma;
		public CharacterSounds hein;
		public CharacterSounds oma;
		public static CharacterSoundEngine instance;
		public static CharacterSounds currentSoundSet;

		
		void Awake ()
		{
				instance = this;
		}
	
		public static void setState (CharacterSounds.State newState)
		{
				string name = Main.touchManager.activeVehicle.driver.currentDriverName;
				setItem (name);
				if (currentSoundSet) {
						currentSoundSet.setState (newState);
				}
		}

		public static void setItem (string name)
		{
				
				if (currentSoundSet && currentSoundSet.name != name) {
						Destroy (currentSoundSet.gameObject);
						Main.unloadUnusedAssets ();
				}
				
				// A child with this name means the set is already loaded, so no second copy is
				// made and currentSoundSet keeps its value.
				if (!instance.transform.Find (name)) {
						
						GameObject sound = Instantiate (Resources.Load ("CharacterSounds/" + name)) as GameObject;
						sound.name = name;
						sound.transform.SetParent (instance.transform);
						currentSoundSet = sound.GetComponent<CharacterSounds> ();
				}
		}

		
}
