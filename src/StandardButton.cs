/*
 * Offers empty down, exit and up handlers that do nothing.
 */
using UnityEngine;

public class StandardButton : MonoBehaviour {

	public void onDown () {
	}

	public void onExit () {
	}

	public void onUp () {
	}
}
