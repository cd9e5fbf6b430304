/*
 * Holds two static name lists. unlockedItems lists the names that stay available when
 * BundleSettings.unlocked is false. itemPool is the ordered queue that new gifts are drawn from.
 * init fills both lists and then drops every name already owned in ScoreData.data, so it needs
 * that data loaded first; loadExistingScore calls it. getItemName always takes the front of the
 * pool, so gifts come out in the listed order.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class GiftList : MonoBehaviour {
	
	public static List<string> itemPool;
	
	public static List<string> unlockedItems;
	
	static GiftList instance;
	
	void Awake(){
		instance = this;
	}
	
	public static void init(){
	
	
		unlockedItems = new List<string>();
		unlockedItems.Add("Pickup");
		unlockedItems.Add("RampRight");
		unlockedItems.Add("RampLeft");
		unlockedItems.Add("Lane");
		unlockedItems.Add("KickerLeft");
		unlockedItems.Add("Farty");
		unlockedItems.Add("ConveyorRight");
		unlockedItems.Add("Dragster");
		unlockedItems.Add("KickerRight");
		unlockedItems.Add("Bridge");
		unlockedItems.Add("CurveLeft");
		unlockedItems.Add("CurveRight");
		unlockedItems.Add("Ming");
		unlockedItems.Add("Bricks");
		unlockedItems.Add("Lift");
		unlockedItems.Add("CrossroadRight");
		unlockedItems.Add("CrossroadLeft");
		unlockedItems.Add("Box");
		unlockedItems.Add("Barrier");
		unlockedItems.Add("Conveyor");
		unlockedItems.Add("WaterBlock");
		unlockedItems.Add("ConveyorLeft");
		unlockedItems.Add("DamagedLane");
		unlockedItems.Add("Balloons");
		unlockedItems.Add("Dirt");
		unlockedItems.Add("Grabber");
		unlockedItems.Add("Tunnel");
		
		// Order matters: the first gift handed out is RampRight, then RampLeft, and so on,
		// skipping anything already owned.
		itemPool = new List<string>();
		
		itemPool.Add("RampRight");
		itemPool.Add("RampLeft");
		itemPool.Add("Lane");
		itemPool.Add("KickerLeft");
		itemPool.Add("Farty");
		itemPool.Add("ConveyorRight");
		itemPool.Add("Dragster");
		itemPool.Add("KickerRight");
		itemPool.Add("Jeep");
		itemPool.Add("Bridge");
		itemPool.Add("Horse");
		itemPool.Add("CurveLeft");
		itemPool.Add("Sportscar");
		itemPool.Add("CurveRight");
		itemPool.Add("Tractor");
		itemPool.Add("Ming");
		itemPool.Add("Ambulance");
		itemPool.Add("Bricks");
		itemPool.Add("Cadillac");
		itemPool.Add("Lift");
		itemPool.Add("Bike");
		itemPool.Add("CrossroadRight");
		itemPool.Add("AmericanTruck");
		itemPool.Add("CrossroadLeft");
		itemPool.Add("Egg");
		itemPool.Add("Box");
		itemPool.Add("Buggy");
		itemPool.Add("Barrier");
		itemPool.Add("Post");
		itemPool.Add("Conveyor");
		itemPool.Add("Excavator");
		itemPool.Add("WaterBlock");
		itemPool.Add("Hotrod");
		itemPool.Add("ConveyorLeft");
		itemPool.Add("Digger");
		itemPool.Add("DamagedLane");
		itemPool.Add("Police");
		itemPool.Add("Balloons");
		itemPool.Add("Oldtimer");
		itemPool.Add("Dirt");
		itemPool.Add("Citroen");
		itemPool.Add("Grabber");
		itemPool.Add("Monstertruck");
		itemPool.Add("Tunnel");
		itemPool.Add("Batmobil");
		itemPool.Add("Camper");
		itemPool.Add("Elephant");
		itemPool.Add("Firetruck");
		itemPool.Add("Forklift");
		itemPool.Add("Hovercraft");
		itemPool.Add("Lorry");
		itemPool.Add("Musclecar");
		itemPool.Add("OldtimerBig");
		itemPool.Add("Racecar");
		itemPool.Add("Rocket");
		itemPool.Add("Schoolbus");
		itemPool.Add("Snowcrawler");
		itemPool.Add("Taxi");
		itemPool.Add("Train");
		itemPool.Add("Tram");
		itemPool.Add("TruckBuilder");
		itemPool.Add("TukTuk");
		itemPool.Add("Ufo");
		itemPool.Add("Unimog");
		
		syncLists();
	}
	
	/// <summary>
	/// Removes every gift and car name stored in the save data from the pool, so an owned item is
	/// not handed out again.
	/// </summary>
	public static void syncLists(){
		foreach(Gift gift in ScoreData.data.gifts){
			removeItem(gift.name);
		}
		foreach(Car car in ScoreData.data.cars){
			removeItem(car.name);
		}	
	}
	
	/// <summary>
	/// Names that are not in the pool are ignored. List.Remove drops only the first match.
	/// </summary>
	static void removeItem(string itemName){
		if(itemPool.Contains(itemName)){
			itemPool.Remove(itemName);
		}
	}
	
	/// <summary>
	/// Returns and removes the front of the pool. When the pool is empty it returns the text
	/// "undefined", which ScoreData.addGift treats as no gift left.
	/// </summary>
	public static string getItemName(){
		string name = "undefined";
		if(itemPool.Count >=1){
			name = itemPool[0];
		}
		itemPool.Remove(name);
		return name;
	}
	
	/// <summary>
	/// Case-insensitive membership test, e.g. "ramprIGHT" matches "RampRight". The loop keeps
	/// scanning after a match, but the result stays true.
	/// </summary>
	public static bool getUnlockedItems(string itemName){
		bool enable=false;
		foreach(string i in unlockedItems){
			if(itemName.ToLower()==i.ToLower()){
				enable = true;
			}
		}
		return enable;
	}
	
	
}
