using UnityEngine;

/// <summary>
/// The full-version screen. Purchase goes through the parental gate; closing returns to the screen
/// the panel was opened from.
/// </summary>
public class BundlePreviewPanel : MonoBehaviour {

	public PurchaseButton purchaseButton;
	public RestorePurchaseButton restorePurchaseButton;
	public ParentalGate parentalGate;

	UI.State lastState;

	public void setPanel(){
		purchaseButton.setLabel();
		restorePurchaseButton.setLabel();
	}

	public void openPanel(){
		lastState = UI.state;
		UI.setState(UI.State.iap);
	}

	public void closePanel(){
		parentalGate.hidePanel();
		gameObject.SetActive(false);
		UI.setState(lastState);
	}

	public void openParentalGate(){
		parentalGate.showPanel();
	}

	public void purchaseBundle(){
		parentalGate.hidePanel();
		BundleSettings.getBundle();
	}

	public void restoreBundle(){
		BundleSettings.restoreBundle();
	}

	/// <summary>
	/// A purchase destroys the panel with the purchase holder: the player is taken back.
	/// </summary>
	void OnDestroy(){
		if(BundleSettings.unlocked && UI.state == UI.State.iap){
			UI.setState(lastState);
		}
	}
}
