/*
 * Fills a purchase teaser's texts once at Start. The price stays empty if the store isn't ready or
 * the full version is unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAPTeaser: MonoBehaviour
{

	public Text headline;
	public Text subline;

	public Text priceLabel;

	void Start(){
		headline.text = ContentData.getLabelText("purchaseTeaserHeadline");
		subline.text = ContentData.getLabelText("purchaseTeaserSubline");
		priceLabel.text = BundleSettings.getPrice();
	}

	public void open(){
		gameObject.SetActive(true);
	}

	public void close(){
		gameObject.SetActive(false);
	}

}
