using System.Xml.Serialization;

/// <summary>
/// Written as a bundle element in bundleSettings.xml.
/// </summary>
public class Bundle {

	[XmlAttribute("name")]
	public string name;

	[XmlAttribute("unlocked")]
	public bool unlocked;
}
