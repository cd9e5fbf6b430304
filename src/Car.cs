/*
 * XML-serialized record of a car's name with its unlocked and used flags.
 */
using UnityEngine;
using System.Xml.Serialization;

public class Car{
	
	[XmlAttribute("name")]
	public string name;
	
	[XmlAttribute("unlocked")]
	public bool unlocked;
	
	[XmlAttribute("used")]
	public bool used;
	
	
}
