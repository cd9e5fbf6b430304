/*
 * One digit key of the parental gate: it shows its fixed number and passes that number to the gate
 * when pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumPadButton : ButtonBase
{

	public ParentalGate parentalGate;

	public int number;
	public Text numLabel;

	void Start(){
		callback = setNumber;
		numLabel.text = number.ToString();
        setEnable(true);
	}

	void setNumber(){
		parentalGate.setNumber(number);
        setEnable(true);
	}
}
