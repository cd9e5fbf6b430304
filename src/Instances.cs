/*
 * Exposes a list of item prefabs through a static reference assigned in Start; the static lookups
 * match names case-insensitively and need Start to have run first.
 */
using UnityEngine;

/// <summary>
/// this class holds all GameItemPrefabs
/// </summary>
public class Instances : MonoBehaviour {
	
	public GameObject[] itemList;
	
	public static Instances instances;

	private void Start() {
		instances = this;
	}
	
	/// <summary>
	/// Returns a new instance renamed to the requested name, or null when no prefab matches.
	/// </summary>
	public static GameObject getItem(string itemName) {
		GameObject item = null;
		
		foreach(GameObject prefab in instances.itemList) {
			if(prefab.name.ToLower() == itemName.ToLower()) {
				item = Instantiate(prefab);
				item.name = itemName;
			}
		}
		return item;
	}
	
	public static bool findItem(string itemName) {

		
		foreach(GameObject prefab in instances.itemList) {

			if(prefab.name.ToLower() == itemName.ToLower()) {
				return true;
			}
		}
		return false;
	}
}
