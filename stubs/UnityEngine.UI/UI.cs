// Stand-in for part of the Unity engine: the UI components (UnityEngine.UI) the scripts use,
// kept plain. Nothing is drawn; each keeps the state it is given.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;

		// A UI object's transform is a RectTransform; one is put in place on first use if the
		// object was made without it (Unity adds it with the graphic).
		public RectTransform rectTransform =>
			transform as RectTransform ?? gameObject.AddComponent<RectTransform>();
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public Sprite sprite { get; set; }
		public float fillAmount { get; set; } = 1f;
	}

	public class Text : MaskableGraphic
	{
		public virtual string text { get; set; } = "";
	}

	public class ScrollRect : UIBehaviour
	{
		public RectTransform content { get; }
		public bool horizontal { get; set; } = true;
	}
}
