/*
 * Keeps saved progress in one static ScoreData instance, stored as score.xml in
 * Application.persistentDataPath through XmlSerializer. loadData reads that file; on any failure
 * it copies the bundled AppContent/score resource there and reads again, and each load rebuilds
 * GiftList's pools. addGift takes the next pooled name and records it as a collider gift or a car,
 * depending on Instances.findItem. It then queues the name in closedGifts for GiftPanel and saves.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.IO;

[XmlRoot("data")]
public class ScoreData {
	
	[XmlElement("score")]
	public Score score;
	
	[XmlArray("gifts")]
	[XmlArrayItem("gift")]
	public List<Gift> gifts ;
	
	[XmlArray("cars")]
	[XmlArrayItem("car")]
	public List<Car> cars ;
	
	[XmlArray("closedGifts")]
	[XmlArrayItem("gift")]
	public List<Gift> closedGifts = new List<Gift>();
	
	public static ScoreData data;
	
	public enum LastGiftType {collider, car}
	public static LastGiftType lastGiftType;
	
	 
	 public static List<PanelGift> panelGiftList = new List<PanelGift>();
	
	public static void setCurrentScore(int val){
		data.score.currentScore = val;
	}
	
	public static void setTotalScore(int val){
		// Adds to the total instead of replacing it: a total of 7 with val 2 becomes 9.
		data.score.totalScore = data.score.totalScore +val;
	}
	
	public static void setGiftUsed(string itemName){
	
		foreach(Gift i in data.gifts){
			if(i.name.ToLower()==itemName.ToLower()){
				i.used=true;
			}
		}
		foreach(Car i in data.cars){
			if(i.name.ToLower()==itemName.ToLower()){
				i.used=true;
			}
		}
	}
	
	/// <summary>
	/// Defaults to true, so an unmatched name, or a type that is neither collider nor car, counts
	/// as used. With duplicate names, the last match decides.
	/// </summary>
	public static bool getItemUsed(ItemButtonBase buttonBase){
	
		bool used = true;
		if(buttonBase.itemType==ItemButtonBase.ItemType.collider){
			foreach(Gift i in data.gifts){
				if(i.name.ToLower()==buttonBase.itemName.ToLower()){
					used=i.used;
				}
			}
		}else if (buttonBase.itemType==ItemButtonBase.ItemType.car){
			foreach(Car i in data.cars){
				if(i.name.ToLower()==buttonBase.itemName.ToLower()){
					used=i.used;
				}
			}
		}
		
		return used;
	}
	
	/// <summary>
	/// While the bundle is locked, the name must match an unlockedItems entry exactly, case
	/// included. In every case it must also be a stored gift, matched ignoring case.
	/// </summary>
	public static bool getEditEnableGift(string itemName){
		bool unlocked = true;
		if(!BundleSettings.unlocked){
			unlocked = false;
			foreach(string i in GiftList.unlockedItems){
				if(itemName==i){
					unlocked = true;
				}
			}
		}
		
		if(unlocked){
			foreach(Gift i in data.gifts){
				if(i.name.ToLower()==itemName.ToLower()){
					return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Moves only once the total reaches 3. Below 10 it steps by one (9 becomes 10), from 10 to 99
	/// by five (95 becomes 100), and at 100 or more it is held at 100. The task value is returned
	/// whether or not it changed.
	/// </summary>
	public static int setCurrentTask(){
		if(data.score.totalScore>=3){
			if(data.score.currentTask <10){
				data.score.currentTask = data.score.currentTask+1;
			}else if (data.score.currentTask>=100){
				data.score.currentTask = 100;
			}else{
				data.score.currentTask = data.score.currentTask +5;
			}
		}
		return data.score.currentTask;
	}
	
	public static void addGift(){
		string itemName = GiftList.getItemName();
		
		// When the pool is empty the name is "undefined"; nothing is added, but the file is still
		// saved.
		if(itemName!="undefined"){
			if(Instances.findItem(itemName)){
				addCollider(itemName);
			}else{
				addVehicle(itemName);
			}
		}
		
		saveData();
	}
	
	/// <summary>
	/// addCollider and addVehicle differ only in the list they fill and the lastGiftType they set.
	/// Both also queue a separate closed Gift copy and a PanelGift with the same name.
	/// </summary>
	static void addCollider(string itemName){
	
		Gift gift = new Gift();
		gift.name = itemName;
		data.gifts.Add(gift);
		
		PanelGift panelGift = new PanelGift();
		panelGift.name = gift.name;
		panelGiftList.Add(panelGift);
		
		Gift closedGift = new Gift();
		closedGift.name = gift.name;
		data.closedGifts.Add(closedGift);
		
		lastGiftType = ScoreData.LastGiftType.collider;
		
	}
	
	static void addVehicle(string itemName){
		
		Car car = new Car();
		car.name = itemName;
		data.cars.Add(car);
		
		PanelGift panelGift = new PanelGift();
		panelGift.name = car.name;
		panelGiftList.Add(panelGift);
		
		Gift closedGift = new Gift();
		closedGift.name = car.name;
		data.closedGifts.Add(closedGift);
		
		lastGiftType = ScoreData.LastGiftType.car;
		
	}
	
	public static void unlockGifts(){
		foreach(Gift i in data.gifts){
			i.unlocked = true;
		}
		
		saveData();
	}
	
	public static void saveData(){
		XmlSerializer serializer = new XmlSerializer(typeof(ScoreData));
		// FileMode.Create truncates any existing file, so the file holds only the current data.
		FileStream stream = new FileStream(Path.Combine(Application.persistentDataPath, "score.xml"), FileMode.Create);
		serializer.Serialize(stream, data);
		stream.Close();
	}
	
	public static void loadData(){
		
		try{
			loadExistingScore();
		}catch(System.Exception){
			XmlDocument doc = new XmlDocument();
			TextAsset txt=Resources.Load("AppContent/score") as TextAsset;
			doc.LoadXml(txt.text);
			doc.Save(Path.Combine(Application.persistentDataPath, "score.xml"));
			
			loadExistingScore();
		}
	}
	
	public static void loadExistingScore(){
		XmlSerializer serializer = new XmlSerializer(typeof(ScoreData));
		using(Stream reader = new FileStream(Path.Combine(Application.persistentDataPath, "score.xml"), FileMode.Open)){
			data = serializer.Deserialize(reader) as ScoreData;
		}
		
		// Rebuilding the pools here drops owned items, so GiftList depends on a completed load.
		GiftList.init();
	}
	
}
