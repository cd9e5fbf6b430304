/*
 * Keeps one static list of registered button transforms and shows or hides all of them together.
 * Destroyed entries test false in Unity and are skipped. This class only adds, so registering
 * twice gives two entries and entries stay for the program's lifetime.
 */
using UnityEngine;
using System.Collections.Generic;

public class InsertButtons : MonoBehaviour {

	public static List<Transform> buttonCollection = new List<Transform>();

	public static void registerButton (Transform button)
	{
		buttonCollection.Add (button);
	}

	public static void hideButtons ()
	{
		foreach (Transform itemButton in buttonCollection) {
			if (itemButton && itemButton.gameObject) {
				itemButton.gameObject.SetActive (false);
			}
		}
	}

	public static void showButtons ()
	{
		foreach (Transform itemButton in buttonCollection) {
			if (itemButton && itemButton.gameObject) {
				itemButton.gameObject.SetActive (true);
			}
		}
	}
}
