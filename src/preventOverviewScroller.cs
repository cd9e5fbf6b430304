/*
 * Sets TouchManager.touchUIBorder while a pointer is pressed on this element. Lifting the pointer
 * clears it, and so does leaving, even if the pointer is still down.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class preventOverviewScroller : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler {

	public void OnPointerDown (PointerEventData eventData) {
		TouchManager.touchUIBorder = true;
	}

	public void OnPointerExit (PointerEventData eventData) {
		TouchManager.touchUIBorder = false;
	}

	public void OnPointerUp (PointerEventData eventData) {
		TouchManager.touchUIBorder = false;
	}
}
