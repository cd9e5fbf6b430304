/*
 * Keeps the list of saved levels in persistent storage, each a numbered XML grid file plus a
 * "_Texture.jpg" thumbnail, and creates, copies, loads, saves and deletes them. highestID,
 * gathered from file names, drives generateNextLevelName so that new files never reuse a number.
 * Saving is a chain: startSaveLevel waits 0.2 s, renders a thumbnail in TakeScreenShot, then runs
 * saveLevelData, which serializes gridData and reaches finishSave. The progress bar moves through
 * 10, 15, 50, 60, 70, 80 and 100 percent along the way. loadLevel deserializes gridData and hands
 * control to Main.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Xml;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

public class LevelManager : MonoBehaviour{
	public Main main;
	public LoadingScreen loadingScreen;
	public List<string> levelList;
	public GridData gridData;
	public bool isNewLevel;
	public string currentLevelName;
	private string lastLevelName;
	private string contentPath = "AppContent/PredefinedLevel/";
	private int defaultLevelCount;
	private int predefinedLevelCount = 2;
	private int highestID;
	private bool pauseApp;
	
	void Awake(){
		levelList = new List<string>();

	}

	/// <summary>
	/// The first scan sets highestID so that copied levels get fresh numbers. After the copy, the
	/// list is cleared and rescanned so no name appears twice.
	/// </summary>
	public void setLevelList(){
		readDirectory(Application.persistentDataPath);	
		if(!GlobalSettings.data.predefinedLevelUpdate){
			loadPredefinedLevel();
			levelList.Clear();
			readDirectory(Application.persistentDataPath);
		}

		Main.levelPanel.init();
	}
	

	/// <summary>
	/// Copies the bundled resources Level01 and Level02 into storage under new numbered names, each
	/// with a thumbnail encoded at JPG quality 95, then marks the copy as done.
	/// </summary>
	private void loadPredefinedLevel(){

		for(int i = 1; i <= predefinedLevelCount; i++){

			string filename = "Level0" + i;

			XmlDocument levelDoc = new XmlDocument();
			TextAsset data = Resources.Load(contentPath + filename) as TextAsset;
			levelDoc.LoadXml(data.text);
			
			highestID++;
			string name = generateNextLevelName();
			levelDoc.Save(Path.Combine(Application.persistentDataPath, name + ".xml"));

			Texture2D texture = Resources.Load(contentPath + filename + "_Texture") as Texture2D;
			byte[] bytes = texture.EncodeToJPG(95);
			string filePath = Path.Combine(Application.persistentDataPath, name + "_Texture.jpg");
			File.WriteAllBytes(filePath, bytes);

		}
		
		GlobalSettings.enablePredefinedLevelUpdate();
		
	}

	/// <summary>
	/// Files named score, bundleSettings or globalSettings are skipped. Any other ".xml" file name
	/// before the first dot must parse as an integer, since it feeds highestID.
	/// </summary>
	void readDirectory(string path){
		DirectoryInfo dir = new DirectoryInfo(path);
		
		foreach(FileInfo file in dir.GetFiles()) {
			string fileName = file.Name;
			string[] parts = fileName.Split('.');
			string name = parts[0];
			if(name != "score" && name !="bundleSettings" && name !="globalSettings" && parts[parts.Length-1] == "xml"){
				levelList.Add(name);
				highestID = Mathf.Max(highestID, int.Parse(name));
			}
		}
		
	}

	public void deleteLevelData(string levelName){
		File.Delete(Path.Combine(Application.persistentDataPath, levelName+".xml"));
		File.Delete(Path.Combine(Application.persistentDataPath, levelName+"_Texture.jpg"));
		removeLevelFromList(levelName);
	}

	/// <summary>
	/// Breaking right after Remove stops the loop before the changed list is enumerated again.
	/// </summary>
	public void removeLevelFromList(string levelName){
		foreach(string name in levelList){
			if(name == levelName){
				levelList.Remove(name);
				break;
			}
		}
	}
	
	/// <summary>
	/// Only the grid XML is written on pause, with no screenshot, and only while a level is open.
	/// </summary>
	void OnApplicationPause(bool pauseStatus){
		if(UI.state == UI.State.level && pauseStatus){
			saveOnlyLevelData();
		}
	}
	
	public void saveOnlyLevelData(){
		// Prepare objects.
		gridData.saveGridData(Main.grid.items);
		// Serialize the level data.
		XmlSerializer serializer = new XmlSerializer(typeof(GridData));
		// FileMode.Create truncates an existing file, so each save replaces the level's XML.
		FileStream stream = new FileStream(Path.Combine(Application.persistentDataPath, currentLevelName+".xml"), FileMode.Create);
		serializer.Serialize(stream, gridData);
		stream.Close();
		
	}
	
	public void startSaveLevel(){
		pauseApp = false;
		Progressbar.setPercent(10f);
		Invoke("startScreenShot", 0.2f);
	}
	

	void startScreenShot(){
		StartCoroutine(TakeScreenShot());
	}
	
	public IEnumerator saveLevelData(){
		yield return new WaitForEndOfFrame();
		Progressbar.setPercent(60f);
		// Prepare objects.
		gridData.saveGridData(Main.grid.items);
		// Serialize the level data.
		XmlSerializer serializer = new XmlSerializer(typeof(GridData));
		Progressbar.setPercent(70f);
		FileStream stream = new FileStream(Path.Combine(Application.persistentDataPath, currentLevelName+".xml"), FileMode.Create);
		serializer.Serialize(stream, gridData);
		stream.Close();
		Progressbar.setPercent(80f);
		finishSave();
	}
	
	public IEnumerator TakeScreenShot() 
	{
		yield return new WaitForEndOfFrame();
		Progressbar.setPercent(15f);
		Camera camera = GameObject.Find("ScreenCamera").GetComponent<Camera>();
		camera.transform.position = main.mainCamera.transform.position;
		camera.fieldOfView = main.mainCamera.fieldOfView;
		// Renders the level camera, then reads a square as tall as the screen from the centre. On
		// a 1920x1080 screen that square starts at x = (1920-1080)/2 = 420 and is 1080 wide.
		RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 16);
		camera.targetTexture = rt;
		Texture2D screenShot = new Texture2D(Screen.height, Screen.height);
		camera.Render();
		RenderTexture.active = rt;
		screenShot.ReadPixels(new Rect((Screen.width-Screen.height)/2, 0, Screen.height, Screen.height), 0, 0);

		screenShot.Resize (380,380);

		// A second render at 380x380 is read back, and that image is what gets encoded at JPG
		// quality 60. All render and texture objects are freed before the file is written.
		RenderTexture rt2 = new RenderTexture(screenShot.width, screenShot.height, 16);
		camera.targetTexture = rt2;
		Texture2D screenShot2 = new Texture2D(screenShot.width, screenShot.height);
		camera.Render();
		RenderTexture.active = rt2;
		screenShot2.ReadPixels(new Rect(0, 0, screenShot.width, screenShot.height), 0, 0);
		
		byte[] bytes = screenShot2.EncodeToJPG(60);
		camera.targetTexture = null;
		RenderTexture.active = null;
		Destroy(rt);
		Destroy(rt2);
		Destroy(screenShot);
		Destroy(screenShot2);
	
		string filePath = Path.Combine(Application.persistentDataPath, currentLevelName+"_Texture.jpg");
		File.WriteAllBytes(filePath, bytes);
		Progressbar.setPercent(50f);
		StartCoroutine(saveLevelData());
	}
	
	public void finishSave(){
		Progressbar.setPercent(100f);
	}



	/// <summary>
	/// The new level takes the next number. The panel gets the name "Default_Level_Texture", since
	/// no thumbnail file exists yet.
	/// </summary>
	public void creatNewLevel(){
		string filename = "Default_Level";	
		XmlDocument levelDoc = new XmlDocument();
		TextAsset data = Resources.Load("AppContent/"+filename) as TextAsset;
		levelDoc.LoadXml(data.text);
		
		highestID++;
		string name = generateNextLevelName();
		levelDoc.Save(Path.Combine(Application.persistentDataPath, name + ".xml"));
		levelList.Add(name);
		Main.levelPanel.addNewLevel(name, filename+"_Texture");
	}
	
	public void loadLevel(string levelName, bool loadNewLevel){
		currentLevelName = levelName;
		// The XML is read again only when the name differs from the last one loaded or
		// loadNewLevel forces it; otherwise Main is started with false.
		if(currentLevelName != lastLevelName || loadNewLevel){
			XmlSerializer serializer = new XmlSerializer(typeof(GridData));
			using Stream stream = new FileStream(Path.Combine(Application.persistentDataPath, levelName + ".xml"), FileMode.Open);
			gridData = serializer.Deserialize(stream) as GridData;
			stream.Close();
			
			// Levels not yet saved get the next scene in turn. With 3 scenes, id 3 becomes 4,
			// wraps to 1, is saved and stamps "Scene01".
			if(!Main.levelPanel.isExistingLevel){
				GlobalSettings.data.currentSceneID++;
				if(GlobalSettings.data.currentSceneID > Main.grid.scenes.Count){
					GlobalSettings.data.currentSceneID = 1;
				}
				GlobalSettings.saveData();				
				gridData.scene	= "Scene0"+GlobalSettings.data.currentSceneID;
			}
			main.startLoadLevel(true);
			isNewLevel = true;
		}else{
			main.startLoadLevel(false);
			isNewLevel = false;
		}
		lastLevelName = currentLevelName;
	}
	
	/// <summary>
	/// Pads the id to seven digits: 12 becomes "0000012" and 1234 becomes "0001234". Ids of 1000000
	/// and above are used unpadded.
	/// </summary>
	private string generateNextLevelName(){
		string name = string.Empty;
		
		if(highestID <= 9){
			name = "000000"+highestID.ToString();
		}else if(highestID >= 9 && highestID <= 99){
			name = "00000"+highestID.ToString();
		}else if(highestID >=99 && highestID <= 999){
			name = "0000"+highestID.ToString();
		}else if(highestID >=999 && highestID <= 9999){
			name = "000"+highestID.ToString();
		}else if(highestID >=9999 && highestID <= 99999){
			name = "00"+highestID.ToString();
		}else if(highestID >=99999 && highestID <= 999999){
			name = "0"+highestID.ToString();
		}else if(highestID >=999999){
			name = highestID.ToString();
		}
		return name;
	}

	/// <summary>
	/// Overwrites the level's XML and thumbnail with the bundled original named originLevelName.
	/// The button then reloads its sprite as an update, so the panel layout is not rebuilt.
	/// </summary>
	public void resetLevel(LevelButton levelButton, string levelName, string originLevelName){

		XmlDocument levelDoc = new XmlDocument();
		TextAsset data = Resources.Load(contentPath+originLevelName) as TextAsset;
		levelDoc.LoadXml(data.text);
		levelDoc.Save(Path.Combine(Application.persistentDataPath, levelName + ".xml"));


		Texture2D texture = Resources.Load(contentPath + originLevelName + "_Texture") as Texture2D;
		byte[] bytes = texture.EncodeToJPG(95);
		string filePath = Path.Combine(Application.persistentDataPath, levelName + "_Texture.jpg");
		File.WriteAllBytes(filePath, bytes);

		levelButton.loadImage(true);
	}

}
