/*
 * Drives a perspective follow camera for the active vehicle. Update calls move each frame while a
 * target is set and following is allowed. move eases toward the vehicle's camera target plus a
 * velocity-based lead from ApplyInfluence, then keeps the view inside the left, right and top
 * border transforms. Zoom is the field of view: the zoom methods write Main.currentFieldOfView and
 * the camera, and setFieldOfView saves the value as the editor or level zoom in the grid data,
 * depending on UI.state. forceZoom tweens the zoom through changeFieldOfView, which also refreshes
 * the frustum values that move's clamps read, and setTarget must run before move because move uses
 * the vehicle and smoothing state it seeds.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraController : MonoBehaviour
{
	public Camera camera;
	public GameObject zoomTrigger;

	public float hOffset; 
	public float vOffset;

	public bool followTarget = true;

	public float hFollowSmooth;
	public float vFollowSmooth;

	/// <summary>
	/// Current horizontal and vertical lead from ApplyInfluence, plus the velocity refs
	/// Mathf.SmoothDamp needs between frames; influence is rebuilt from hVel and vVel.
	/// </summary>
	private float hVel;
	private float hVelSmooth;
	private float vVel;
	private float vVelSmooth;
	private const float EPSILON = 0.001f;
	private Vector3 influence;

	/// <summary>
	/// Smoothed camera target per axis and its previous-frame value; smoothApproach needs both, and
	/// setTarget seeds them so the first frame starts at rest.
	/// </summary>
	private float camTargetHPosSmooth;
	private float prevCamTargetHPosSmooth;
	private float camTargetVPosSmooth;
	private float prevCamTargetVPosSmooth;

    [HideInInspector]
    public Transform target;
    [HideInInspector]
    public WheelVehicle vehicle;

	/// <summary>
	/// Minimum zoom that move forces while driving starts and during balloon or grabber effects.
	/// </summary>
	[Range(40,130)]
	public int defaultLevelZoom = 80;	
	[Range(40,130)]
	public int defaultEditorZoom = 60;	
	public float fieldOfView;	
	public Transform leftBorder;	
	public Transform rightBorder;
	public Transform topBorder;
	public Transform bottomBorder;

    public bool zooming;
	float lastXPos;
	float lastZoomTime;

	bool setVerticalOffset = true;
	string direction = "right";
	bool insideZoomTrigger;

	public TouchManager touchManager;
	public float SpeedMultiplier = 1f;
	public float leftFocus = 0.2f;
	public float rightFocus = 0.2f;
	public float topFocus = 0.001f;
	public float bottomFocus = 0.001f;
	public float transitionSmoothness = 1f;
	public bool maintainInfluenceOnStop = true;

	public float minZoom = 40;
	public float maxZoom = 150;
	
	public float defaultSmoothFactor;
	public float smoothFactor;
	/// <summary>
	/// ApplyInfluence reseeds this from the vehicle whenever its x is negative, which includes this
	/// initial value, so the first velocity is not measured from an arbitrary point.
	/// </summary>
	Vector3 prevPos = new Vector3 (-1, 0, 0);
	Vector3 velocity = Vector3.zero;

	
	/// <summary>
	/// World-space width and height of the view, refreshed only by setVerticalOffsetProps, so the
	/// border clamps use the size from the last zoom change.
	/// </summary>
	public Vector2 frustrumSize;
	
	List<FixedSizeItem> fixedSizeItems;
	
	/// <summary>
	/// Vertical framing values taken from frustrumSize.y: a quarter, a half and 0.4 of it; a height
	/// of 20 gives 5, 10 and 8.
	/// </summary>
	float verticalOffset;
	float zeroCamOffset;
	float halfFrustrum;
	float topOffset;

	public static CameraController instance;

	float currentLeftFocus;
	float currentRightFocus;
	
	Vector3 lastDeltaMovement;
	Vector3 deltaMovement;
	
	/// <summary>
	/// Zoom last used in level mode and in editor mode; setLevelState and setEditorState return to
	/// these.
	/// </summary>
	float lastLevelFov; 
	float lastEditorFov;
	
	void Awake ()
	{		
		fixedSizeItems = new List<FixedSizeItem> ();
		instance = this;

		currentLeftFocus = leftFocus;
		currentRightFocus = rightFocus;
	}	

	/// <summary>
	/// Seeding both the smoothed value and its previous value with the target position makes
	/// smoothApproach return the target unchanged until the target moves.
	/// </summary>
	public void setTarget (Transform newTarget)
	{		
		target = newTarget;
		vehicle = target.GetComponent<WheelVehicle> ();		
		camTargetHPosSmooth = target.position.x;
		prevCamTargetHPosSmooth = camTargetHPosSmooth;
		camTargetVPosSmooth = target.position.y;
		prevCamTargetVPosSmooth = camTargetVPosSmooth;

		setFieldOfView();

	}	

    public void setDefaultZoomValues(GridData gridData)
    {
        lastLevelFov = gridData.fieldOfView;
        // An editor zoom of zero counts as unset and becomes defaultEditorZoom; writing both
        // values back below saves that default into the grid data.
        if (gridData.editorFieldOfView == 0)
        {
            lastEditorFov = defaultEditorZoom;
        }
        else
        {
            lastEditorFov = gridData.editorFieldOfView;
        }

        
        gridData.fieldOfView = lastLevelFov;
        gridData.editorFieldOfView = lastEditorFov;


    }

	public void setToStartPosition ()
	{
		// Copies only x and y from the active vehicle, keeps the camera depth, and does nothing
		// without an active vehicle.
		if (Main.touchManager.activeVehicle) {
			Vector3 pos = new Vector3 (Main.touchManager.activeVehicle.transform.position.x, Main.touchManager.activeVehicle.transform.position.y, transform.position.z);
			transform.position = pos;	
		}
	}

	public void toggleEditZoom ()
	{
		setFieldOfView ();
		
		if (TouchManager.toolEnable) {
			camera.transform.position = new Vector3 (camera.transform.position.x, camera.transform.position.y - 2, camera.transform.position.z);
		}
	}
	
	public void stepToZoom (float fov)
	{			
		Main.currentFieldOfView = fov;
		setFieldOfView ();		
		
	}
	
	/// <summary>
	/// Unlike stepToZoom this skips setFieldOfView, so grid data is not updated, and it puts the
	/// camera height at zeroCamOffset for the new view.
	/// </summary>
	public void moveToZoom (float fov)
	{
		Main.currentFieldOfView = fov;
		camera.fieldOfView = Main.currentFieldOfView;
		
		setVerticalOffsetProps ();
		
		Vector3 pos = transform.position;
		pos.y = zeroCamOffset;
		transform.position = pos;
	}
	
	/// <summary>
	/// Steps one degree and clamps to minZoom..maxZoom; cancelling the zoomTrigger tween first
	/// stops a running forceZoom from overwriting the step. Zooming out from 149.5 gives 150.5,
	/// clamped to 150.
	/// </summary>
	public void zoom (bool zoomOut)
	{			
		LeanTween.cancel (zoomTrigger);
		
		float fov = camera.fieldOfView;
		
		if (zoomOut) {
			fov = camera.fieldOfView + 1;
			if (fov >= maxZoom) {
				fov = maxZoom;			
			}	
		} else {
			fov = camera.fieldOfView - 1;
			if (fov <= minZoom) {
				fov = minZoom;			
			}
		}
		
		Main.currentFieldOfView = fov;
		setFieldOfView ();
		setVerticalOffsetProps();		
	}
	
	public void stopZoom ()
	{		
		zooming = false;

        Main.levelManager.saveOnlyLevelData();
	}
	
	void setVerticalOffsetProps ()
	{
		// Call after any zoom change that move should see, since move clamps with these values.
		frustrumSize = Utils.getFrustrumSize (camera);
		
		zeroCamOffset = frustrumSize.y * 0.25f;
		halfFrustrum = frustrumSize.y * 0.5f;
		topOffset = frustrumSize.y * 0.4f;
	}
	
	void setFieldOfView ()
	{		
		camera.fieldOfView = Main.currentFieldOfView;		
		// vOffset grows 0.2 per degree from -5; at 80 degrees it is 11.
		vOffset = -5 + (Main.currentFieldOfView * 0.1f) + (Main.currentFieldOfView * 0.1f);
		
		
		// Lead limits grow with zoom: if Camera.main and camera both show 80 and minZoom is 40,
		// the factor is 80/40 * 80/70, about 2.29.
		float currentFactor = Camera.main.fieldOfView / minZoom * (camera.fieldOfView / 70);
		
		currentLeftFocus = leftFocus * currentFactor;
		currentRightFocus = rightFocus * currentFactor;
		
		// size is the view extent from orthographicSize and the screen aspect, used by
		// ApplyInfluence; orthographicSize 5 on 1920x1080 gives about 17.78 by 10.
		float height = camera.orthographicSize * 2;
		float width = height / Screen.height * Screen.width;
		
		size = new Vector2 (width, height);	
		
		// Only the mode currently shown records and saves this zoom.
		if (UI.state == UI.State.editor) {
			lastEditorFov = camera.fieldOfView;
            Main.levelManager.gridData.editorFieldOfView = lastEditorFov;
		}
		
		if (UI.state == UI.State.level)	{
			lastLevelFov = camera.fieldOfView;
            Main.levelManager.gridData.fieldOfView = lastLevelFov;
		}		
		
	}
	
	public void changeLastEditorFov ()
	{
		lastEditorFov = camera.fieldOfView;
        Main.levelManager.gridData.editorFieldOfView = lastEditorFov;		
	}

	/// <summary>
	/// Used as the forceZoom tween callback and by pinch zoom; updates the camera and frustum
	/// values but not grid data.
	/// </summary>
	public void changeFieldOfView(float fov)
	{
		camera.fieldOfView = fov;
		setVerticalOffsetProps();
		Main.currentFieldOfView = fov;
	}

	
	/// <summary>
	/// Clamps x inside the borders with a 1.5 unit margin: with rightBorder at 100 and a view 20
	/// wide, x is capped at 91.5.
	/// </summary>
	void forceZoom (float fov, float speed, bool zoomToCenter)
	{
		var pos = camera.transform.position;
		if (pos.x + (frustrumSize.x * 0.5f) >= rightBorder.position.x + 1.5f) {
			pos.x = rightBorder.position.x + 1.5f - (frustrumSize.x * 0.5f);
		}
		
		if (pos.x - (frustrumSize.x * 0.5f) <= leftBorder.position.x - 1.5f) {
			pos.x = leftBorder.position.x - 1.5f + (frustrumSize.x * 0.5f);
		}
		
		camera.transform.position = pos;
		
		LeanTween.cancel (zoomTrigger);
		
		LeanTween.value (zoomTrigger, changeFieldOfView, camera.fieldOfView, fov, speed).setEase (LeanTweenType.easeOutCubic);
		
		// Recentres over speed/4 seconds to 1.5 above the vehicle, clamping x against the view
		// width the target zoom will have rather than the current one.
		if (zoomToCenter) {
			Vector3 targetPos = vehicle.transform.position;
			
			Vector2 targetCameraTargetSize = Utils.getFrustrumSizeFOV (camera, fov, camera.aspect);

			if (targetPos.x + (targetCameraTargetSize.x * 0.5f) >= rightBorder.position.x + 1.5f) {
				targetPos.x = rightBorder.position.x + 1.5f - (targetCameraTargetSize.x * 0.5f);
			}
			
			if (targetPos.x - (targetCameraTargetSize.x * 0.5f) <= leftBorder.position.x - 1.5f) {
				targetPos.x = leftBorder.position.x - 1.5f + (targetCameraTargetSize.x * 0.5f);
			}
			
			targetPos.y = targetPos.y + 1.5f;
			targetPos.z = camera.transform.position.z;			
				
			LeanTween.move(gameObject, targetPos, speed/4);
			
		}		
	}
	
	
	public void setEditorState ()
	{		
		Main.currentFieldOfView = lastEditorFov;
		// The tween runs only when the zoom differs; entering the editor also recentres on the
		// vehicle.
		if (camera.fieldOfView != lastEditorFov) {
			forceZoom (lastEditorFov, 0.5f, true);
		}		
	}
	
	public void setLevelState ()
	{
		Main.currentFieldOfView = lastLevelFov;
		if (camera.fieldOfView != lastLevelFov) {
			forceZoom (lastLevelFov, 0.5f, false);
		}		
		
	}	
	
	public void move (float deltaTime)
	{
		// Balloon, grabber and startDrive zoom out to at least defaultLevelZoom. stopDrive zooms back
		// in only when the view is wider than lastLevelFov. The casts compare whole degrees. Each
		// frame the condition holds restarts the 2 s tween from the current zoom.
		if (Main.touchManager.activeVehicle.fxState == VehicleBase.FXState.balloon || Main.touchManager.activeVehicle.fxState == VehicleBase.FXState.grabber) {
			if ((int)camera.fieldOfView < defaultLevelZoom) {
				forceZoom (defaultLevelZoom, 2f, false);
			}
		} else {			
			if (UI.state == UI.State.level && !zooming) {
				if (vehicle.state == VehicleBase.State.startDrive) {
					if ((int)camera.fieldOfView < defaultLevelZoom) {
						forceZoom (defaultLevelZoom, 2f, false);
					}						
				} else if (vehicle.state == VehicleBase.State.stopDrive) {
					if ((int)camera.fieldOfView > (int)lastLevelFov) {
						forceZoom (lastLevelFov, 2f, false);
					}
				}
			}
		}

		Vector3 pos = transform.position;
		// Outside grabber mode the camera follows the vehicle's camera target with lead; in
		// grabber mode it follows the grabber object.
		if (vehicle.fxState != VehicleBase.FXState.grabber) {
			ApplyInfluence (deltaTime);				
			Vector3 targetPos = vehicle.cameraTarget.position;

			// frontCamera decides whether the lead is added or subtracted, flipping which side the
			// view leads toward.
			if (Main.touchManager.activeVehicle.frontCamera) {
				targetPos += influence;
			} else {
				targetPos -= influence;
			}

			targetPos += new Vector3(hOffset, vOffset, 0);

			// 1/hFollowSmooth is the approach speed, so a larger hFollowSmooth follows more
			// slowly.
			camTargetHPosSmooth = smoothApproach (camTargetHPosSmooth, prevCamTargetHPosSmooth, targetPos.x, 1 / hFollowSmooth, deltaTime);
			prevCamTargetHPosSmooth = camTargetHPosSmooth;
			
			camTargetVPosSmooth = smoothApproach (camTargetVPosSmooth, prevCamTargetVPosSmooth, targetPos.y, 1 / vFollowSmooth, deltaTime);
			prevCamTargetVPosSmooth = camTargetVPosSmooth;
			
			float deltaMovementX = camTargetHPosSmooth - transform.localPosition.x;
			float deltaMovementY = camTargetVPosSmooth - transform.localPosition.y;
			deltaMovement = new Vector3(deltaMovementX, deltaMovementY, 0);

			Vector3 camPos = transform.localPosition + deltaMovement;
			
			float xPos = camPos.x;
			float yPos = camPos.y;
			float zPos = camera.transform.position.z;
			
			if (xPos + (frustrumSize.x * 0.5f) >= rightBorder.position.x + 1.5f) {
				xPos = rightBorder.position.x + 1.5f - (frustrumSize.x * 0.5f);
			}
			
			if (xPos - (frustrumSize.x * 0.5f) <= leftBorder.position.x - 1.5f) {
				xPos = leftBorder.position.x - 1.5f + (frustrumSize.x * 0.5f);
			}			
			
			// Height is decided below by the framing rules, which replace this y in both branches.
			float cameraHorizontalOffsetStar = 0.8f;
			yPos = 0;
			pos = new Vector3(xPos, yPos - cameraHorizontalOffsetStar, zPos);

			// While the vehicle is touched the camera eases with SmoothDamp over 50 times the
			// frame time; otherwise it snaps to pos.
			if (TouchManager.touchVehicle) {
				smoothFactor = 50;
			}
			// Low targets hold the camera at zeroCamOffset. With a view 20 high the threshold is
			// 10+5-8 = 7; above it the camera sits 2 below the target, capped so the top of the
			// view stays at topBorder.
			if (vehicle.cameraTarget.position.y < halfFrustrum + zeroCamOffset - topOffset) {
				setVerticalOffset = true;
				pos.y = zeroCamOffset;				
			} else {
				// setVerticalOffset latches on crossing the threshold, so the offset is recomputed
				// only on that crossing or while zooming.
				if (setVerticalOffset || zooming) {
					setVerticalOffset = false;
					verticalOffset = vehicle.cameraTarget.position.y - transform.position.y;				
					verticalOffset = halfFrustrum - topOffset;
				}
				
				pos.y = vehicle.cameraTarget.position.y - verticalOffset;			
				
				if (pos.y + (frustrumSize.y * 0.5f) >= topBorder.position.y) {
					pos.y = topBorder.position.y - (frustrumSize.y * 0.5f);				
				}
			}
			
			if (TouchManager.touchVehicle) {
				transform.position = Vector3.SmoothDamp (transform.position, pos, ref velocity, smoothFactor * Time.smoothDeltaTime);				
			} else {
				transform.position = pos;								
			}			
			
		} else {

			// Clamps like the follow branch and caps y at the top border, then eases with a fixed
			// 8x frame-time smoothing; without a grabber object the camera stays put.
			if (vehicle.grabber) {
				Vector3 targetPos = vehicle.grabber.transform.position;
				targetPos.z = transform.position.z;			

				float x = targetPos.x;
				float y = targetPos.y;
				float z = camera.transform.position.z;
				
				if (x + (frustrumSize.x * 0.5f) >= rightBorder.position.x + 1.5f) {
					x = rightBorder.position.x + 1.5f - (frustrumSize.x * 0.5f);
				}
				
				if (x - (frustrumSize.x * 0.5f)<= leftBorder.position.x - 1.5f) {
					x = leftBorder.position.x - 1.5f + (frustrumSize.x * 0.5f);
				}
				
				if (y + (frustrumSize.y * 0.5f) >= topBorder.position.y) {
					y = topBorder.position.y - (frustrumSize.y * 0.5f);
				}
				
				Vector3 camPos = new Vector3 (x, y, z);
				
				transform.position = Vector3.SmoothDamp (transform.position, camPos, ref velocity, 8 * Time.smoothDeltaTime);	
			}
		}
	}

	/// <summary>
	/// Closed-form exponential follow of a target assumed to move linearly since the last frame: v
	/// is the target's step divided by t, and earlier lag decays by e^-t. Past 0, past target 0,
	/// target 1 and t 0.5 give v 2, f 2, result 1-2+2*0.607 ≈ 0.21.
	/// </summary>
	float smoothApproach (float pastPosition, float pastTargetPosition, float targetPosition, float speed, float deltaTime)
	{
		var t = deltaTime * speed;
		var v = (targetPosition - pastTargetPosition) / t;
		var f = pastPosition - pastTargetPosition + v;
		
		return targetPosition - v + f * Mathf.Exp (-t);		
	}

	/// <summary>
	/// Estimates the active vehicle's velocity from its position change, clamps it to focus limits
	/// scaled by size, and eases hVel and vVel toward it over transitionSmoothness.
	/// </summary>
	void ApplyInfluence (float deltaTime)
	{
		float camHInfluenceVel = deltaTime;
		float camVInfluenceVel = deltaTime;
		
		if (Main.touchManager.activeVehicle) {			
			if (prevPos.x < 0) {
				prevPos = Main.touchManager.activeVehicle.transform.position;
			}
			camHInfluenceVel = ((Main.touchManager.activeVehicle.transform.position.x - prevPos.x) / deltaTime);
			camVInfluenceVel = ((Main.touchManager.activeVehicle.transform.position.y - prevPos.y) / deltaTime);
			
			// Horizontal motion against vehicle.direction counts as zero, so rolling backward does
			// not swing the lead.
			if (vehicle.direction == "right" && camHInfluenceVel < 0 || vehicle.direction == "left" && camHInfluenceVel > 0) {
				camHInfluenceVel = 0;
			}							
		}	
		
		prevPos = Main.touchManager.activeVehicle.transform.position;
		
		// With size.x 17.78 and currentRightFocus 0.2 times 2.29, the rightward lead is capped
		// near 8.1.
		camHInfluenceVel = Mathf.Clamp((camHInfluenceVel * SpeedMultiplier), -currentLeftFocus * size.x, currentRightFocus * size.x);
		camVInfluenceVel = Mathf.Clamp((camVInfluenceVel * SpeedMultiplier), -bottomFocus * size.y, topFocus * size.y);			
		
		// Keeps the current lead when the new value points the same way but is smaller, or is
		// nearly zero, so the lead does not shrink as the vehicle slows or stops.
		if (maintainInfluenceOnStop) {
			if ((Mathf.Sign (camHInfluenceVel) == 1 && camHInfluenceVel < hVel) || (Mathf.Sign (camHInfluenceVel) == -1 && camHInfluenceVel > hVel) || (Mathf.Abs (camHInfluenceVel) < EPSILON)) {
				camHInfluenceVel = hVel;
			}
			
			if ((Mathf.Sign (camVInfluenceVel) == 1 && camVInfluenceVel < vVel) || (Mathf.Sign (camVInfluenceVel) == -1 && camVInfluenceVel > vVel) || (Mathf.Abs (camVInfluenceVel) < EPSILON)) {
				camVInfluenceVel = vVel;
			}
		}
		camHInfluenceVel = Mathf.Clamp (camHInfluenceVel, -currentLeftFocus * size.x, currentRightFocus * size.x);
		camVInfluenceVel = Mathf.Clamp (camVInfluenceVel, -bottomFocus * size.y, topFocus * size.y);
			
		hVel = Mathf.SmoothDamp (hVel, camHInfluenceVel, ref hVelSmooth, transitionSmoothness);
		vVel = Mathf.SmoothDamp (vVel, camVInfluenceVel, ref vVelSmooth, transitionSmoothness);
		// influence is a Vector3 built from a Vector2, so its z is zero.
		influence = new Vector2 (hVel, vVel);
	}
	
	Vector2 size;
	
	void Update ()
	{				
		// The start page tracks the camera's x and y every frame, whether or not the camera
		// follows.
		if ((target && followTarget && !TouchManager.toolEnable && !Main.touchManager.openUIPanel)) {				
			move (Time.deltaTime);				
		}
		
		Vector3 pos = new Vector3(transform.position.x, transform.position.y, Main.startPage.transform.position.z);
		Main.startPage.transform.position = pos;
	}
	
	public void registerFixedSizeItem (FixedSizeItem fixedSizeItem)
	{
		// Each item is added at most once.
		if (!fixedSizeItems.Contains (fixedSizeItem)) {
			fixedSizeItems.Add (fixedSizeItem);
		}
	}
	
	public void removeFixedSizeItem (FixedSizeItem fixedSizeItem)
	{
		if (fixedSizeItems.Contains (fixedSizeItem)) {
			fixedSizeItems.Remove (fixedSizeItem);
		}
	}
	
	
	/// <summary>
	/// Places the camera at the given x and y with its own depth, using the same border margin as
	/// move; y is not clamped.
	/// </summary>
	public void jumpToActiveVehicle (Vector3 vehiclePos)
	{
		Vector3 pos = vehiclePos;
		pos.z = transform.position.z;
		
		if (pos.x + (frustrumSize.x * 0.5f) >= rightBorder.position.x + 1.5f) {
			pos.x = rightBorder.position.x + 1.5f - (frustrumSize.x * 0.5f);
		}
		
		if (pos.x - (frustrumSize.x * 0.5f) <= leftBorder.position.x - 1.5f) {
			pos.x = leftBorder.position.x - 1.5f + (frustrumSize.x * 0.5f);
		}
		
		camera.transform.position = pos;
	}
}
