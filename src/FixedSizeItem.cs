/*
 * Records the object's local scale and position in Awake so that toggleZoom can restore them, with
 * the restored scale made uniform from the recorded x component.
 */
using UnityEngine;

public class FixedSizeItem : MonoBehaviour {

	public Vector3 defaultScale;
	public Vector3 defaultPosition;
	
	void Awake () {
	
		defaultScale = transform.localScale;
		defaultPosition = transform.localPosition;
	}

	public void toggleZoom () {
		print ("TODO: FixedSizeItem toggleZoom ---> Button Scale");
		Vector3 targetPosition = defaultPosition;

		// Only the x component is used, so a default scale of (2, 1, 3) is restored as (2, 2, 2).
		float scale = defaultScale.x ;
		Vector3 targetScale = new Vector3 (scale, scale, scale);

		targetPosition = new Vector3 (targetPosition.x, targetPosition.y, targetPosition.z);

		transform.localScale = targetScale;
		transform.localPosition = targetPosition;
	}

}
