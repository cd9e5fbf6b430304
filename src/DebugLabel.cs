/*
 * Singleton that writes debug text into a UI Text; the static setters need Awake to have run
 * first, or instance is still null.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugLabel : MonoBehaviour {
	public Text label;
	public static DebugLabel instance;

	// Use this for initialization
	void Awake () {
		instance = this;
	}

	public static void setLabel( string str ){
		instance.label.text = str;
	}

	public static void addLabel( string str ){
		instance.label.text += str;
	}
}
