/*
 * Plain name holder that ScoreData adds to panelGiftList for each new gift.
 */
using UnityEngine;


public class PanelGift {
	
	public string name;
}
