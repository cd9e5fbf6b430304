using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Root of bundleSettings.xml: which bundles are unlocked.
/// </summary>
[XmlRoot("data")]
public class BundleSettingData {

	[XmlArray("bundles")]
	[XmlArrayItem("bundle")]
	public List<Bundle> bundles;
}
