/*
 * Shows a promotional teaser button whose label, label colour and image come from an XML file
 * downloaded in Start. The button slides horizontally between an on-screen x and a spot 450 units
 * further right. Awake sets the press callback and parks the button off-screen. fadeIn brings it
 * in, while reset or a completed press hides the parent object. If the download fails, the label
 * keeps the localized "more" text.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using UnityEngine.UI;

public class MoreAppsButton : ButtonBase {

	public RectTransform rectTrans;
	public Text label;
	public float outXPos;
	public float xPos;
	public Image teaserImage;
	string teaserName = "cyraliaCars";

	XmlDocument xmlData;
	string labelText;
	string imageURL;
	string colorString;
	string teaserNodeName;


	void Awake ()
	{
		callback = openURL;
		label.text = ContentData.getLabelText ("more").ToUpper ();

		xPos = rectTrans.anchoredPosition.x;
		// For a designed x of 30, outXPos is 480, where the button waits until fadeIn.
		outXPos = xPos + 450f;
		move (outXPos);
	}


	IEnumerator Start ()
	{
		label.text = ContentData.getLabelText ("more");

		string url = "http://apps.example/appPromotion/moreAppTeaserData.xml";
		WWW www = new WWW (url);
		yield return www;
		if (string.IsNullOrEmpty (www.error)) {

			xmlData = new XmlDocument ();
			// A null resolver stops the parser from fetching external resources referenced by the
			// XML.
			xmlData.XmlResolver = null;
			xmlData.LoadXml (www.text.ToString ());

			// The element named by teaserName carries a teaserName attribute naming the teaser
			// element whose data is shown.
			XmlNode nodeTitle = xmlData.ChildNodes [0].SelectSingleNode (teaserName);
			foreach (XmlAttribute attr in nodeTitle.Attributes) {
				if (attr.Name == "teaserName") {
					teaserNodeName = attr.InnerText.ToString ();
				}
			}

			string language = LanguageConverter.convertLan (Application.systemLanguage.ToString ().ToLower ());

			// Language support is checked in the first child of the root, not in the teaser
			// element; when the language is missing there, English is used.
			XmlNode nodeLanguage = xmlData.ChildNodes [0].ChildNodes [0].SelectSingleNode (language);
			if (nodeLanguage == null) {
				language = "en";
			}

			XmlNode node = xmlData.ChildNodes [0].SelectSingleNode (teaserNodeName);
			foreach (XmlAttribute att in node.Attributes) {
				if (att.Name == "image") {
					imageURL = att.InnerText.ToString ();
				}
				if (att.Name == "labelColor") {
					colorString = att.InnerText.ToString ();
				}
			}

			labelText = xmlData.ChildNodes [0].SelectSingleNode (teaserNodeName).SelectSingleNode (language).InnerText.ToString ();

			label.color = Utils.HexToColor (colorString);
			label.text = labelText;

			StartCoroutine (loadTeaserImage ());
		} else {
			label.text = ContentData.getLabelText ("more");
		}
	}

	IEnumerator loadTeaserImage ()
	{
		WWW www = new WWW (imageURL);
		yield return www;

		if (string.IsNullOrEmpty (www.error)) {
			Texture2D texture = new Texture2D (www.texture.width, www.texture.height, TextureFormat.DXT1, false);
			Rect rec = new Rect (0, 0, texture.width, texture.height);
			// The sprite covers the whole downloaded image, with its pivot at the bottom-left and
			// 100 pixels per unit.
			teaserImage.sprite = Sprite.Create (www.texture, rec, new Vector2 (0, 0), 100);
		}
	}

	public void openURL ()
	{
		WebViewManager.openMoreApps ();
		setEnable (true);
		transform.parent.transform.gameObject.SetActive (false);
	}

	public void fadeIn ()
	{
		LeanTween.cancel (gameObject);
		LeanTween.value (gameObject, rectTrans.anchoredPosition.x, xPos, 0.35f).setEase (LeanTweenType.easeOutCubic).setOnUpdate (move).setDelay(0.35f);
	}

	public void reset ()
	{
		LeanTween.cancel (gameObject);
		LeanTween.value (gameObject, rectTrans.anchoredPosition.x, outXPos, 0.2f).setEase (LeanTweenType.easeOutCubic).setOnUpdate (move).setOnComplete (() => {
			transform.parent.transform.gameObject.SetActive (false);
		});
	}

	public void move (float val)
	{
		rectTrans.anchoredPosition = new Vector2 (val, rectTrans.anchoredPosition.y);
	}
}
