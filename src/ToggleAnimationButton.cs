/*
 * Each press flips a flag that starts true and passes it to the grid, so the first press sends
 * false.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ToggleAnimationButton : MonoBehaviour, IPointerDownHandler {

	public Grid grid;

	bool enableAnim=true;

	public virtual void OnPointerDown (PointerEventData eventData)
	{
		if (enableAnim) {
			enableAnim = false;
		} else {
			enableAnim = true;
		}

		grid.toggleAnims (enableAnim);
	}
}
