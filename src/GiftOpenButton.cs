/*
 * Hands the first completed press to the gift panel, then ignores presses until setEnable(true).
 */
using UnityEngine;

public class GiftOpenButton : ButtonBase {

	public GiftPanel giftPanel;

	void Start ()
	{
		callback = onClick;
	}

	void onClick ()
	{
		if (enable) {
			setEnable (false);
			giftPanel.clickOnGift ();
		}
	}
}
