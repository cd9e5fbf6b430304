/*
 * Holds a text label, a float value and a multiplier that defaults to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class ValueSlider : MonoBehaviour {

    public Text label;
    public float value;
    public float multiplier = 1f;

    public void setValue(float val){
    }
}
