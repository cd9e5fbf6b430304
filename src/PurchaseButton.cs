/*
 * Button that opens the parental gate instead of buying directly, and labels itself with the store
 * price when one is available.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseButton : ButtonBase
{

    public BundlePreviewPanel bundlePreviewPanel;
    public Text label;

    void Start()
    {
        callback = bundlePreviewPanel.openParentalGate;
    }

    public void setLabel()
    {

        label.text = ContentData.getLabelText("purchaseButtonLabel");

        // Empty when the store isn't ready or the bundle is already unlocked.
        string price = BundleSettings.getPrice();
        if (price != string.Empty)
        {
            label.text = price;
        }
        else
        {
            label.text = ContentData.getLabelText("purchaseButtonLabel");
        }
    }
}
