/*
 * XML-serialized record of a gift item's name with unlocked and used flags.
 */
using UnityEngine;
using System.Xml.Serialization;

public class Gift {

	[XmlAttribute("name")]
	public string name;
	
	[XmlAttribute("unlocked")]
	public bool unlocked;
	
	[XmlAttribute("used")]
	public bool used;
}
