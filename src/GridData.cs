/*
 * Serializable snapshot of a level: view settings, the placed grid items and the current vehicles.
 * saveGridData rebuilds both lists from scratch, the items from the given ColliderItem list and
 * the cars from the static Vehicles.vehicles list, so it must run before the object is serialized.
 * The item and car classes map each field to an XML attribute of a single element.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

[XmlRoot("data")]
public class GridData  {
    [XmlAttribute("fieldOfView")]
    public float fieldOfView;
    [XmlAttribute("editorFieldOfView")]
    public float editorFieldOfView;
    [XmlAttribute("driver")]
    public string driver;
    [XmlAttribute("protectedLevel")]
    public bool protectedLevel;
    [XmlAttribute("originLevel")]
    public string originLevel;
    [XmlAttribute("scene")]
    public string scene = "Scene01";
    [XmlArray("cars")]
    [XmlArrayItem("car")]
    public List<CarData> cars;
    [XmlArray("grid")]
    [XmlArrayItem("item")]
    public List<GridItemData> items;
    public void saveGridData(List<ColliderItem> colliderItems) {
        items = new List<GridItemData>();
        for (int i = 0; i < colliderItems.Count; i++) {
            ColliderItem colliderItem = colliderItems[i];
            GridItemData gridItemData = new GridItemData();
            gridItemData.name = colliderItem.name;
            // The (int) cast truncates toward zero, so a grid coordinate of 3.7 becomes 3 and -3.7
            // becomes -3.
            gridItemData.xPos = (int)colliderItem.gridID.x;
            gridItemData.yPos = (int)colliderItem.gridID.y;
            gridItemData.tile = colliderItem.tileID;
            gridItemData.tunnelID = colliderItem.tunnelID;
            gridItemData.decoName = colliderItem.decoName;
            items.Add(gridItemData);
        }
        cars = new List<CarData>();
        for (int j = 0; j < Vehicles.vehicles.Count; j++) {
            VehicleBase vehicleBase = Vehicles.vehicles[j];
            CarData carData = new CarData();
            // The car name is taken from the vehicle's parent object, not from the vehicle itself.
            carData.name = vehicleBase.transform.parent.transform.name;
            // The world position is stored in whole units, so a car at x 12.9 is saved at 12 and
            // the fraction is lost.
            carData.xPos = (int)vehicleBase.transform.position.x;
            carData.yPos = (int)vehicleBase.transform.position.y;
            carData.rotation = vehicleBase.transform.eulerAngles.z;
            carData.direction = vehicleBase.direction;
            // A vehicle hidden by a mission is always saved as active, so the saved flag does not
            // carry the mission's hiding; any other vehicle keeps its current active flag.
            if (!vehicleBase.isHiddenByMission) {
                carData.active = vehicleBase.active;
            } else {
                carData.active = true;
            }
            cars.Add(carData);
        }
    }
}

public class GridItemData {
    [XmlAttribute("name")]
    public string name;
    [XmlAttribute("xPos")]
    public int xPos;
    [XmlAttribute("yPos")]
    public int yPos;
    [XmlAttribute("tile")]
    public int tile;
    [XmlAttribute("tunnelID")]
    public int tunnelID;
    /// <summary>
    /// Starts as "none", but saveGridData overwrites it with the collider item's decoName.
    /// </summary>
    [XmlAttribute("decoName")]
    public string decoName = "none";
}

public class CarData {
    [XmlAttribute("name")]
    public string name;
    [XmlAttribute("xPos")]
    public int xPos;
    [XmlAttribute("yPos")]
    public int yPos;
    [XmlAttribute("direction")]
    public string direction;
    [XmlAttribute("rotation")]
    public float rotation;
    [XmlAttribute("active")]
    public bool active;
}
