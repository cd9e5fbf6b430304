/*
 * Just before a camera renders the object, moves it to a pixel-aligned position, then restores the
 * real position after rendering. Snapping happens only when the camera has a PixelPerfectCamera
 * with retroSnap set. The position is snapped relative to the camera on a grid of one asset pixel,
 * shifted by half a pixel for odd screen sizes and by the fractional part of the sprite pivot.
 * actualPosition and shouldRestorePosition carry state between the two callbacks.
 */
using UnityEngine;

public class PixelSnap : MonoBehaviour {

	private Sprite sprite;

	private Vector3 actualPosition;
	private bool shouldRestorePosition;

	void Start ()
	{
		SpriteRenderer spr = GetComponent<SpriteRenderer>();
		if (spr != null) {
			sprite = spr.sprite;
		}
	}

	void OnWillRenderObject() 
	{	
		Camera cam = Camera.current;
		if(!cam)
			return;

		PixelPerfectCamera ppc = cam.GetComponent<PixelPerfectCamera>();
		bool usesPixelAssets = (ppc == null ? false : ppc.retroSnap);
		if(!usesPixelAssets)
			return;
	
		shouldRestorePosition = true;
		actualPosition = transform.position;
		
		// This is screen pixels per world unit. A 1080 px high view with orthographicSize 5 gives
		// 108, so camSnapScale is about 0.00926 units.
		float pixelsPerView = cam.pixelHeight / (cam.orthographicSize * 2);
		float camSnapScale = 1 / pixelsPerView;
		
		Vector2 camPosition = cam.transform.position;
		Vector2 objPosition = actualPosition;
		Vector2 relativePosition = objPosition - camPosition;
		
		Vector2 camSnapOffset = new Vector2(0, 0);
		// An odd pixel count puts the camera centre mid-pixel, so a 1921 px width gives an offset
		// of 0.5 and 1920 gives 0.
		camSnapOffset.x = (cam.pixelWidth % 2 == 0 ? 0 : 0.5f);
		camSnapOffset.y = (cam.pixelHeight % 2 == 0 ? 0 : 0.5f);

		Vector2 camPixelSnapCompensation = new Vector2(0, 0);
		Vector2 objPivotSnapCorrection = new Vector2(0, 0);
		if (sprite != null)
		{
			// Keeps only the fractional part of the pivot in pixels, so a pivot of (16.5, 8) gives
			// (0.5, 0).
			Vector2 objPivot = sprite.pivot - new Vector2(Mathf.Floor(sprite.pivot.x), Mathf.Floor(sprite.pivot.y));

			if(usesPixelAssets)
			{
				objPivotSnapCorrection = objPivot;
			}else
			{
				float spritePixelsPerView = pixelsPerView / sprite.pixelsPerUnit;
				objPivot *= spritePixelsPerView;

				// snap correction
				objPivotSnapCorrection = objPivot - new Vector2(Mathf.Floor(objPivot.x), Mathf.Floor(objPivot.y));

				// pixel snap correction
				camPixelSnapCompensation = objPivot - objPivotSnapCorrection;
			}
		}

		if(usesPixelAssets)
		{
			float assetToTilemapScale = ppc.assetsPixelsPerUnit;
			float tilemapUnitDiv = 1/assetToTilemapScale;

			// tilemap aligned scale
			float objectScaleDifference = pixelsPerView / (sprite != null ? sprite.pixelsPerUnit : assetToTilemapScale);
			camSnapOffset.x /= objectScaleDifference;
			camSnapOffset.y /= objectScaleDifference;

			// tilemap aligned position snapping
			relativePosition.x = (Mathf.Round(relativePosition.x / tilemapUnitDiv - camSnapOffset.x - objPivotSnapCorrection.x) + camSnapOffset.x + objPivotSnapCorrection.x) * tilemapUnitDiv;
			relativePosition.y = (Mathf.Round(relativePosition.y / tilemapUnitDiv - camSnapOffset.y - objPivotSnapCorrection.y) + camSnapOffset.y + objPivotSnapCorrection.y) * tilemapUnitDiv;
		}else
		{
			// view aligned position snapping
			relativePosition.x = (Mathf.Round(relativePosition.x / camSnapScale - camSnapOffset.x - objPivotSnapCorrection.x) + camSnapOffset.x + objPivotSnapCorrection.x + camPixelSnapCompensation.x) * camSnapScale;
			relativePosition.y = (Mathf.Round(relativePosition.y / camSnapScale - camSnapOffset.y - objPivotSnapCorrection.y) + camSnapOffset.y + objPivotSnapCorrection.y + camPixelSnapCompensation.y) * camSnapScale;
		}

		objPosition = relativePosition + camPosition;
		
		transform.position = new Vector3 (objPosition.x, objPosition.y, actualPosition.z);
	
	}
	
	void OnRenderObject()
	{
		if (shouldRestorePosition) 
		{
			shouldRestorePosition = false;
			// Putting the stored position back keeps physics and game logic unaffected by the
			// render-time snap.
			transform.position = actualPosition;
		}
	}
}
