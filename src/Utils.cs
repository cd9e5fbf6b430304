using System;
using UnityEngine;

/// <summary>
/// Screen, camera and colour helpers. Sizes are in world units on the z = 0 plane.
/// </summary>
public static class Utils {

	public static Vector2 getScreenSize(){
		return getFrustrumSize(Camera.main);
	}

	public static Vector2 getFrustrumSize(Camera camera){
		return getFrustrumSizeFOV(camera, camera.fieldOfView, camera.aspect);
	}

	/// <summary>
	/// Width and height of the view at the camera's distance to the z = 0 plane.
	/// </summary>
	public static Vector2 getFrustrumSizeFOV(Camera camera, float fieldOfView, float aspect){
		float height = 2f * Mathf.Abs(camera.transform.position.z) * Mathf.Tan(fieldOfView * 0.5f * Mathf.PI / 180f);
		return new Vector2(height * aspect, height);
	}

	public static float getPercent(float total, float current){
		return current / total * 100f;
	}

	public static float getSizeFromPercent(float percent, float fullSize){
		return fullSize * percent / 100f;
	}

	/// <summary>
	/// The screen point on the z = 0 plane, as TouchManager.setTouchPos computes it.
	/// </summary>
	public static Vector3 getTouchPos(Vector3 screenPosition){
		return Camera.main.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, -Camera.main.transform.position.z));
	}

	/// <summary>
	/// "RRGGBB" to an opaque colour.
	/// </summary>
	public static Color HexToColor(string hex){
		byte r = Convert.ToByte(hex.Substring(0, 2), 16);
		byte g = Convert.ToByte(hex.Substring(2, 2), 16);
		byte b = Convert.ToByte(hex.Substring(4, 2), 16);
		return new Color32(r, g, b, 255);
	}
}
