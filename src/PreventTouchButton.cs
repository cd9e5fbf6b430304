/*
 * Marks touches as UI touches while the pointer is pressed on this object, and clears the mark on
 * release or when the pointer leaves.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class PreventTouchButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler {

	public void OnPointerDown (PointerEventData eventData)
	{
		TouchManager.touchUIElement = true;
	}

	public void OnPointerExit (PointerEventData eventData)
	{
		TouchManager.touchUIElement = false;
	}

	public void OnPointerUp (PointerEventData eventData)
	{
		TouchManager.touchUIElement = false;
	}

}
