/*
 * Drives the gift-opening screen. moveIn shows the panel with an orthographic main camera and
 * starts the hopping gift. clickOnGift opens the first closed gift in ScoreData.data by spawning
 * its model from Resources. openGift then either offers the next closed gift or, when none remain,
 * switches the editor to the item or car overview and the UI to the editor. moveOut hides the
 * panel and restores the perspective camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftPanel : MonoBehaviour {
	
	public Animator anim;
	public ParticleSystem particle;
	
	public Transform holder;
	
	public GiftPanelButton nextButton;
	public GiftOpenButton giftButton;
	
	private float defaultPos;
	
	GameObject giftModel;
	
	public GameObject lockIcon;
	string itemName;
	
	void Awake(){
		gameObject.SetActive(false);
		nextButton.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Consumes closedGifts in order, one entry per call, and does nothing when the list is empty.
	/// </summary>
	public void addGift(){
		nextButton.gameObject.SetActive(false);
		if(ScoreData.data.closedGifts.Count>0){
			// Destroys the previous gift's model so only one model sits in the holder.
			if(giftModel){
				Destroy(giftModel);
				giftModel = null;
			}
			holder.localScale = new Vector3(1,1,1);
			itemName = ScoreData.data.closedGifts[0].name;
			
			// The prefab path is "Gifts/" plus the item name, so each giftable name needs a
			// matching prefab in a Resources folder.
			giftModel = Instantiate(Resources.Load("Gifts/"+itemName)) as GameObject;
			giftModel.transform.SetParent(holder);
			giftModel.transform.localScale = new Vector3(1,1,1);
			giftModel.transform.localPosition = new Vector3(0,0,0);
			
			ScoreData.data.closedGifts.Remove(ScoreData.data.closedGifts[0]);
			
			anim.Play("gift_opening");
			
			particle.Play();
			
			// True when the name is in GiftList.unlockedItems. The lock icon appears only when
			// this is false and the bundle is not unlocked.
			bool locked = GiftList.getUnlockedItems(itemName);
			print(itemName+" / "+locked);
			
			if(!BundleSettings.unlocked&&!locked){
				lockIcon.SetActive(true);
			}else{
				lockIcon.SetActive(false);
			}
			
			// Marks every stored gift unlocked and writes the save file.
			ScoreData.unlockGifts();
		}
	}
	
	public void openGift(){
		if(ScoreData.data.closedGifts.Count>0){
			anim.Play("gift_hopping");
			startHoppingLoop();
			giftButton.gameObject.SetActive(true);
			giftButton.setEnable(true);
		}else{
			stopHoppingLoop();
			// lastGiftType records whether the latest ScoreData.addGift call added a collider or a
			// car, and that choice picks which overview opens.
			if(ScoreData.lastGiftType==ScoreData.LastGiftType.collider){
				EditorPanelManager.setState(EditorPanelManager.State.itemOverview);
			}else{
				EditorPanelManager.setState(EditorPanelManager.State.carOverview);
			}
			
			UI.setState(UI.State.editor);
		}
		
		
	}
	
	public void clickNextButton(){
		nextButton.gameObject.SetActive(false);
		openGift();
	}
	
	public void clickOnGift(){
		SoundFX.stopSound("giftLoop");
		SoundFX.playSound("clickGift");
		giftButton.gameObject.SetActive(false);
		addGift();
	}
	
	public void showButton(){
		Vector3 original = nextButton.transform.localScale;
		nextButton.transform.localScale = new Vector3(0,0,0);
		nextButton.gameObject.SetActive(true);
		nextButton.setEnable(true);
		LeanTween.scale(nextButton.gameObject, original, 0.25f).setEase(LeanTweenType.easeOutBack);
	}
	
	public void moveIn(){
		nextButton.gameObject.SetActive(false);
		giftButton.gameObject.SetActive(true);
		giftButton.setEnable(true);
		
		anim.Play("gift_entry");
		Camera.main.orthographic = true;
		// Centres the panel on the camera in x and y, at z 0.
		transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0);
		gameObject.SetActive(true);
		
		LeanTween.delayedCall(gameObject, 0.4f, startHoppingLoop);
		
	}
	
	void startHoppingLoop(){
		SoundFX.playSound("giftLoop");
	}
	
	void stopHoppingLoop(){
		// Cancelling every tween on this object also drops a startHoppingLoop call that moveIn may
		// still have pending.
		LeanTween.cancel(gameObject);
		SoundFX.stopSound("giftLoop");
	}
	
	public void moveOut(){
		gameObject.SetActive(false);
		Camera.main.orthographic = false;
	}
}
