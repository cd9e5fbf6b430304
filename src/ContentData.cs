using System.Xml;
using UnityEngine;

/// <summary>
/// The app's labels, one element per key with one child per language, read from AppContent/content.
/// </summary>
public static class ContentData {

	static XmlDocument content;

	public static void loadData(){
		TextAsset textAsset = Resources.Load("AppContent/content") as TextAsset;
		content = new XmlDocument();
		content.XmlResolver = null;
		content.LoadXml(textAsset.text);
	}

	/// <summary>
	/// The label in the device's language, else in English.
	/// </summary>
	public static string getLabelText(string key){
		XmlNode label = content.DocumentElement.SelectSingleNode(key);
		XmlNode text = label.SelectSingleNode(LanguageConverter.convertLan(Application.systemLanguage.ToString().ToLower()));
		if(text == null){
			text = label.SelectSingleNode("en");
		}
		return text.InnerText;
	}
}
