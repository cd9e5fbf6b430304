/*
 * Drives one tile in the level selection grid: it shows a level's saved thumbnail, reacts to
 * presses with scale tweens and, once a press is released, asks its LevelPanel to open the level.
 * initButton must run first, because it stores the panel, reads the level's XML for the protected
 * flag and origin name, and records the home position and scale that resetButton and the movement
 * methods return to. The pointer handlers share mouseIsDown, finished and exitButton, so that a
 * press cannot start while the last one is still pending. A drag off the button also cancels the
 * deferred loadLevel call.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

public class LevelButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler{
	public GameObject newIcon;
	public GameObject Progressbar;
	public Image loaderCircle;
	public LevelDeleteButton levelDeleteButton;
	public ResetLevelButton resetLevelButton;
	public Image image;
	public Image image01;
	public Image image02;
	public Image image03;
	public GameObject mask;
	public GameObject border;
	public GameObject predefinedLayer;

	public string levelName;
	public Text number;
	public bool isProtected;

	private LevelPanel levelPanel;
	private bool isNewLevelButton;
	private bool mouseIsDown;
	private bool exitButton;
	private bool finished = true;
	private Vector3 defaultPosition;
	private Vector3 defaultScale;
	private string originLevelName;

	public bool recessed;
	
	public void hideButton(){
		gameObject.SetActive(false);
	}


	/// <summary>
	/// The name "newLevel" marks the tile that creates a level; it keeps its icon and has no
	/// thumbnail. Any other name hides the icon and, if asked, loads its JPG at once.
	/// </summary>
	public void initButton(string itemName, LevelPanel scope, bool preloadImage){
		levelName = itemName;
		levelPanel = scope;
		if(levelName != "newLevel"){
			newIcon.SetActive(false);
			if(preloadImage){
				loadImage(false);
			}
		}else{

			isNewLevelButton = true;		
			gameObject.SetActive(true);
			Destroy(predefinedLayer);
			levelPanel.initButtons();
		}
		
		setDefaultPosition(transform.localPosition);
		defaultScale = new Vector3(transform.localScale.x,transform.localScale.y,transform.localScale.z);
		levelDeleteButton.init(scope);
		resetLevelButton.init(scope);
		isProtected = false;
		//read protected level settings
		XmlDocument levelDoc = new XmlDocument();
		string levelFilePath = Application.persistentDataPath + "/" + itemName + ".xml";
		if(File.Exists(levelFilePath)){
			levelDoc.LoadXml(File.ReadAllText(levelFilePath));
			foreach (XmlAttribute attr in levelDoc.SelectSingleNode("data").Attributes){
				if(attr.Name == "protectedLevel"){
					isProtected = bool.Parse(attr.InnerText);
				}
				if(attr.Name == "originLevel"){
					originLevelName = attr.InnerText;
				}
			}
		}
		// Protected levels draw a two-digit number from the panel's shared counter, so the order
		// of initButton calls sets the numbering: a count of 3 gives "03", and 10 gives "10".
		if(!isProtected){
			Destroy(predefinedLayer);
		}else{
			string numberString = levelPanel.predefinedLevelCount.ToString();
			if(levelPanel.predefinedLevelCount <= 9){
				numberString = "0"+levelPanel.predefinedLevelCount.ToString();
			}
			number.text = numberString;
			levelPanel.predefinedLevelCount++;
		}


	
	}


	public void setDefaultPosition(Vector3 pos){
		defaultPosition = pos;
	}


	public void resetButton(){
		border.SetActive(true);
		transform.localPosition = defaultPosition;
		transform.localScale = defaultScale;
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Scene ids 1 to 3 pick image01 to image03; any other id keeps the base image's texture. The
	/// pixels go into a new texture, so the sprite no longer points at the shared asset. The copy
	/// is written as a JPG at quality 60 under the level's name, so later calls to loadImage find
	/// it.
	/// </summary>
	public void loadDefaultImage(string levelName, string imageName){
	

		Texture2D texture =	image.sprite.texture;
		if(GlobalSettings.data.currentSceneID == 1){
			texture = image01.sprite.texture;
		}
		if(GlobalSettings.data.currentSceneID == 2){
			texture = image02.sprite.texture;
		}
		if(GlobalSettings.data.currentSceneID == 3){
			texture = image03.sprite.texture;
		}

		Color32[] sourcePixels = texture.GetPixels32();
		Texture2D newTexture = new Texture2D(texture.width, texture.height);
		newTexture.SetPixels32(sourcePixels);
		newTexture.Apply();
		
		Rect rec = new Rect(0, 0, newTexture.width, newTexture.height);
		image.sprite = Sprite.Create(newTexture, rec, new Vector2(0,0), 100);
		
		byte[] bytes = newTexture.EncodeToJPG(60);
		string filePath = Path.Combine(Application.persistentDataPath,levelName+"_Texture.jpg");
		File.WriteAllBytes(filePath, bytes);
		if(predefinedLayer){
			predefinedLayer.SetActive(false);
		}
	}

	/// <summary>
	/// On update, the old sprite texture is destroyed first so that the runtime texture it replaces
	/// is released.
	/// </summary>
	public void loadImage(bool isUpdate){
		if(isUpdate){
			Texture2D texture = image.sprite.texture;
			
			if(texture){
				DestroyImmediate(texture);
			}
		}
		string filePath = Path.Combine(Application.persistentDataPath,levelName+"_Texture.jpg");

		if (File.Exists(filePath))
		{
			byte[] bytes = File.ReadAllBytes(filePath);
			// LoadImage resizes the 1x1 placeholder to the decoded JPG's real size.
			Texture2D texture = new Texture2D(1, 1);
			texture.LoadImage(bytes);
			
			Rect rec = new Rect(0, 0, texture.width, texture.height);
			image.sprite = Sprite.Create(texture, rec, new Vector2(0,0), 100);
		}
		gameObject.SetActive(true);
		
		// Only the first load tells the panel to lay out its buttons; refreshes after a reset do
		// not.
		if(!isUpdate){
			levelPanel.initButtons();
		}
	}
	
	/// <summary>
	/// Cancelled before each new tween so that two scale tweens never act on the same object at
	/// once.
	/// </summary>
	void killTweens(){
		LeanTween.cancel(image.gameObject);
		LeanTween.cancel(mask);
		LeanTween.cancel(border);
		LeanTween.cancel(newIcon);
	}

	
	
	/// <summary>
	/// A press starts only if clicks are enabled, no press is active, the previous load has
	/// finished and the panel is not frozen. finished stays false until loadLevel runs, which
	/// blocks further presses.
	/// </summary>
	public void OnPointerDown(PointerEventData eventData){
		if(LevelPanel.clickEnable && !mouseIsDown && finished && !levelPanel.isFrozen){
			killTweens();
			LeanTween.scale(image.gameObject,new Vector3(1.15f,1.15f,1f), 0.15f).setEase(LeanTweenType.easeOutCirc);
			LeanTween.scale(newIcon,new Vector3(1.15f,1.15f,1f), 0.15f).setEase(LeanTweenType.easeOutCirc);
			LeanTween.scale(mask,new Vector3(1.15f,1.15f,1f), 0.15f).setEase(LeanTweenType.easeOutCirc);
			
			LeanTween.scale(border,new Vector3(1.24f,1.24f,1f), 0.4f).setEase(LeanTweenType.easeOutBack);		

			LevelPanel.activeLevelButton = this;
			exitButton = false;
			mouseIsDown = true;
			finished = false;
			SoundFX.playSound("pointerDown");
		}
	}

	
	/// <summary>
	/// Leaving while pressed cancels the press; exitButton makes any pending loadLevel callback do
	/// nothing.
	/// </summary>
	public void OnPointerExit(PointerEventData eventData){
		if(mouseIsDown){
			reset();
			LevelPanel.activeLevelButton = null;
			exitButton = true;
			mouseIsDown = false;
			finished = true;
			SoundFX.playSound("pointerUp");
		}
	}

	public void reset(){
		killTweens();
		image.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		newIcon.transform.localScale = new Vector3(1f, 1f, 1f);
		mask.transform.localScale = new Vector3(1f, 1f, 1f);
		border.transform.localScale = new Vector3(1f, 1f, 1f);
		mouseIsDown = false;
		finished = true;
	}
	
	/// <summary>
	/// While delete mode is on, releases are ignored, except on the new-level tile. The panel
	/// freezes, and the level opens only when the border's 0.1 s tween completes.
	/// </summary>
	public void OnPointerUp(PointerEventData eventData){
		if(mouseIsDown && LevelPanel.clickEnable ){
			if(!LevelPanel.enableDeleteLevel || isNewLevelButton){
				killTweens();
				levelPanel.setFrozen(true);
				LeanTween.scale(image.gameObject,new Vector3(1f,1f,1f), 0.1f).setEase(LeanTweenType.easeOutCirc);
				LeanTween.scale(newIcon,new Vector3(1f,1f,1f), 0.1f).setEase(LeanTweenType.easeOutCirc);
				LeanTween.scale(mask,new Vector3(1f,1f,1f), 0.1f).setEase(LeanTweenType.easeOutCirc);
				LeanTween.scale(border,new Vector3(1f,1f,1f), 0.1f).setEase(LeanTweenType.easeOutCirc).setOnComplete(loadLevel);
				LevelPanel.activeLevelButton = null;
				mouseIsDown = false;
				SoundFX.playSound("pointerUp");
			}
		}
	}

	/// <summary>
	/// recessed is cleared here after a resetLevel set it, and the new-level tile turns delete mode
	/// off.
	/// </summary>
	void loadLevel(){
		if(!exitButton){
			if(levelName == "newLevel"){
				levelPanel.isExistingLevel = false;
			}else{
				levelPanel.isExistingLevel = true;
			}
			levelPanel.loadLevel(levelName, this);
			recessed = false;
			if(isNewLevelButton){
				levelPanel.setEnableDeleteLevel(false);
			}
			finished = true;
		}
		 
	}

	public void resetProgressBar(){
		loaderCircle.fillAmount = 0f;
		this.Progressbar.SetActive(true);
	}

	/// <summary>
	/// percent is 0 to 100, so 40 fills the circle to 0.4.
	/// </summary>
	public void setPreloader(float percent){
		this.Progressbar.SetActive(true);
		loaderCircle.fillAmount = percent/100f;
	}

	/// <summary>
	/// Protected levels offer reset instead of delete; the new-level tile never shows either
	/// control.
	/// </summary>
	public void setEnableDelete(bool deleteEnable){
		if(!isNewLevelButton){
			if(deleteEnable){
				if(!isProtected){
					levelDeleteButton.activate();
					resetLevelButton.deactivate();
				}else{
					levelDeleteButton.deactivate();
					resetLevelButton.activate();
				}
			}else{
				levelDeleteButton.deactivate();
				resetLevelButton.deactivate();
			}
		}
	}

	/// <summary>
	/// Starts at screen height above the home position; the delay is in tenths of a second, so a
	/// delay of 3 waits 0.3 s.
	/// </summary>
	public void setFadeInPosition(float delay){
		transform.localPosition = new Vector3(defaultPosition.x, Utils.getScreenSize().y, defaultPosition.z);
		LeanTween.moveLocal(gameObject,defaultPosition,0.35f).setEase(LeanTweenType.easeOutExpo).setDelay(delay/10f);

	}

	/// <summary>
	/// Inactive buttons are placed directly rather than tweened; either way the new spot becomes
	/// the home used by resetButton.
	/// </summary>
	public void moveToNewPosition(Vector3 newPos, float delay, bool animate){

		if(animate){
			if(gameObject.activeSelf){
				LeanTween.moveLocal(gameObject,newPos,0.3f).setEase(LeanTweenType.easeOutExpo);
			}else{
				transform.localPosition = newPos;
			}
		}else{
			transform.localPosition = newPos;
		}
		setDefaultPosition(newPos);
	}

	public void setAsDeletable(){
		levelPanel.setDeletableButton(this);		
	}

	public void resetDeletable(){
		levelDeleteButton.reset();
	}
	
	public void deleteLevel(){
		levelPanel.deleteLevel(levelName);
	}
	/// <summary>
	/// The sprite texture was made at runtime, so it is destroyed explicitly before the object.
	/// </summary>
	public void deleteItem(){
		Texture2D texture =	image.sprite.texture;
		if(texture){
			DestroyImmediate(texture);
		}
		Destroy(gameObject);
	}

	public void resetLevel(){
		recessed = true;
		levelPanel.resetLevel(this, levelName, originLevelName);
	}
	
}
