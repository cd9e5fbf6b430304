/*
 * Button that opens the bundle preview panel and slides in and out vertically with LeanTween.
 * Start stores the laid-out y position as the shown spot and parks the button 60 units below the
 * negative of that value. fadeIn tweens back to the stored y. reset tweens to the parked spot and
 * then deactivates the button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class OpenIPAButton : ButtonBase
{
    public BundlePreviewPanel previewPanel;
    public RectTransform rectTrans;
    public Text label;
    public Text titleLabel;
    public Text priceLabel;

    public GameObject anim;

	public float yPos;

    void Start()
    {
        callback = openPreviewPanel;
        setButton();
        anim.SetActive(false);
		yPos = rectTrans.anchoredPosition.y;
		// For example, a yPos of 100 parks the button at -160.
		move(-(yPos+60));
    }

    void openPreviewPanel()
    {
        previewPanel.openPanel();
    }

    public void setButton()
    {

        if (label)
        {
            string price = BundleSettings.getPrice();
			// An empty price means the store isn't initialized or the bundle is already unlocked,
			// so a generic label replaces the title and price.
			if( price != string.Empty)
			{
                label.text = string.Empty;
                titleLabel.text = ContentData.getLabelText("fullversion").ToUpper();
                priceLabel.text = price;
			}
			else
			{
                label.text = ContentData.getLabelText("openPurchaseLabel").ToUpper();
                titleLabel.text = string.Empty;
                priceLabel.text = string.Empty;
			}
        }

    }

    public void hideButton()
    {
        gameObject.SetActive(false);
    }

    public void resetButton()
    {
        gameObject.SetActive(true);
        setEnable(true);
    }

	public void fadeIn(){
		
		setButton();
		gameObject.SetActive(true);
		// Cancelling first stops a running reset tween, so its completion can't deactivate the
		// button mid-slide.
		LeanTween.cancel(gameObject);

		LeanTween.value(gameObject, rectTrans.anchoredPosition.y, yPos, 0.35f).setEase(LeanTweenType.easeOutCubic).setOnUpdate(move).setDelay(0.35f).setOnComplete(() => {
			anim.SetActive(true);
		});

	}

	public void reset(){
		anim.SetActive(false);
		LeanTween.cancel(gameObject);
		LeanTween.value(gameObject, rectTrans.anchoredPosition.y, -(yPos+60), 0.2f).setEase(LeanTweenType.easeOutCubic).setOnUpdate(move).setOnComplete(() => {
			gameObject.SetActive(false);
		});
	}

	public void move(float val){
		rectTrans.anchoredPosition = new Vector2(rectTrans.anchoredPosition.x, val);
	}

}
