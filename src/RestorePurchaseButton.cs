/*
 * Button that asks the bundle preview panel to restore earlier purchases and sets its label from
 * localized content.
 */
using UnityEngine;
using UnityEngine.UI;

public class RestorePurchaseButton : ButtonBase
{

	public BundlePreviewPanel bundlePreviewPanel;

	public Text label;

    void Start(){
        callback = restore;
    }

    void restore(){
        bundlePreviewPanel.restoreBundle();
        setEnable(true);
	}

    public void setLabel(){
        label.text = ContentData.getLabelText("restorePurchaseButtonLabel");
    }

}
