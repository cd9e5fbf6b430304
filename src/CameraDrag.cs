/*
 * Pans the camera by dragging with the mouse or one touch in drag mode, or by the midpoint of two
 * touches otherwise, and handles pinch zoom on mobile. Update sends input to TouchBegan,
 * TouchMoved and TouchRelease, which record world-space touch points. LateUpdate then calls
 * LerpToTouchPosition, which eases the camera toward the mirror of the finger's travel, checks it
 * against CameraController's border transforms, and tweens it back when a released drag leaves it
 * past a border. A release adds a fling from the last frame's motion, and setEnable must run after
 * Start because it uses instance.
 */
using UnityEngine;

public class CameraDrag : MonoBehaviour
{
	/// <summary>
	/// Lerp rate after release: reset to maxSpeed on touch, halved on release, and zero when
	/// disabled or when a release has no motion.
	/// </summary>
	[Range(0,30)]
	public float speed = 5;
	/// <summary>
	/// Multiplies the last frame's touch step into the fling added on release.
	/// </summary>
	public float releaseFactor = 6;
	public float perspectiveZoomSpeed = 0.15f;
	public bool scrollVertical = true;
	public bool scrollHorizontal = true;
	public bool zoomEnable = true;

	public Camera targetCamera;
	
	public CameraController cameraController;

	public ToolPanel toolPanel;
	public EditorToggleButton dragButton;
	public bool clamped;

	/// <summary>
	/// World-space touch point now; offset is the first touch point minus the camera position when
	/// the touch began.
	/// </summary>
	Vector3 currentTouchPosition = Vector3.zero;
	Vector3 offset = Vector3.zero;
	Vector3 targetCameraPosition = Vector3.zero;

	Touch touch;
	
	Vector3 previousTouchPosition;
	Vector3 firstTouchPosition;

	Vector2 yClamp;
	Vector2 xClamp;
	
	float maxSpeed;
	
	float xDistance;
	float yDistance;
	
	float xMirrorPosition;
	float yMirrorPosition;

	float initialOrthographicSize;

	float difference;
	
	/// <summary>
	/// Set when a return tween starts; blocks camera writes until the next TouchBegan clears it.
	/// </summary>
	bool moveBack;

	/// <summary>
	/// Direction the camera moved in the last LerpToTouchPosition, used by TouchRelease to sign the
	/// fling; "bottom" is stored when y increased.
	/// </summary>
	string hDir = string.Empty;
	string vDir = string.Empty;
	
	public static bool enable;
	public static bool touchBegan;
	
	public static CameraDrag instance;
	
	/// <summary>
	/// Finger spacing at pinch start; zoom begins only after the spacing changes by 50 pixels, and
	/// startZoom holds that until release.
	/// </summary>
	float touchDistance;
	bool startZoom;
	
	Vector3 lastCamPos;
	
	void Start ()
	{
		instance = this;

		touchBegan = false;
		
		maxSpeed = speed;

		initialOrthographicSize = targetCamera.orthographicSize;			
	}
	
	// Update is called once per frame
	void Update ()
	{
        // Input is ignored while disabled, when outsideLeftBottom reports false, or over a UI
        // element.
        if (!enable || !Main.touchManager.outsideLeftBottom () || TouchManager.touchUIElement)
        {
            return;
        }
		// On desktop both mouse buttons start a drag in drag state; a button 0 press takes
		// priority over a release in the same frame.
		if (!Application.isMobilePlatform) {
			if (toolPanel.toolState == ToolPanel.ToolState.drag) {
				if (Input.GetMouseButtonDown (1)) {
					TouchBegan (Input.mousePosition);					
				}
				
				if (Input.GetMouseButtonDown (0)) {
					TouchBegan (Input.mousePosition);					
				} else if (Input.GetMouseButtonUp (0) || Input.GetMouseButtonUp (1)) {
					if (touchBegan) {					
						TouchRelease ();
					}
				}
				
				if (touchBegan) {
					TouchMoved (Input.mousePosition);
				}				
			}
		} else {
			OnScreenTouch ();				
		}
	}
	
	/// <summary>
	/// In drag state the first touch pans. Otherwise each touch's phase is handled in turn, so one
	/// frame can call TouchBegan or TouchMoved more than once.
	/// </summary>
	void OnScreenTouch ()
	{			
		if (Input.touchCount <= 0) {
			return;
		}		
		
		if (toolPanel.toolState == ToolPanel.ToolState.drag) {
			Touch touch = Input.GetTouch (0);
			
			if (touch.phase == TouchPhase.Began) {
				TouchBegan (touch.position);
            } else if (touch.phase == TouchPhase.Moved) {
				TouchMoved (touch.position);
            } else if (touch.phase == TouchPhase.Ended) {
				TouchRelease ();
				touchDistance = 0;				
				startZoom = false;
			}
		} else {
			if (Input.touchCount >= 2) {
				foreach (Touch touch in Input.touches) {
					// pinch gesture	
					if (touch.phase == TouchPhase.Began) {			
						TouchBegan (Vector3.Lerp (Input.GetTouch (0).position, Input.GetTouch (1).position, 0.5f));	
						if (Input.touchCount == 2) {
							touchDistance = (Vector2.Distance (Input.GetTouch (0).position, Input.GetTouch (1).position));
						}	
					} else if (touch.phase == TouchPhase.Moved) {
						TouchMoved (Vector3.Lerp (Input.GetTouch (0).position, Input.GetTouch (1).position, 0.5f));
					} else if (touch.phase == TouchPhase.Ended) {
						TouchRelease ();
						touchDistance = 0;				
						startZoom = false;
					}						
				}
				// A two-finger gesture switches the eraser off.
				if (toolPanel.toolState == ToolPanel.ToolState.erase) {
					toolPanel.deactivateEreaser ();
				}
			}
			
			if (Input.GetMouseButtonUp (1)) {
				TouchRelease ();
				touchDistance = 0;				
				startZoom = false;
			}
		}		

		// Pinch zoom runs only with exactly two touches and outside drag state.
		if (zoomEnable && toolPanel.toolState != ToolPanel.ToolState.drag && Input.touchCount == 2) {
			float currentTouchDistance = Vector2.Distance (Input.GetTouch (0).position, Input.GetTouch (1).position);
			
			if (startZoom == false && Mathf.Abs (currentTouchDistance - touchDistance) >= 50)
				startZoom = true;
			
			if (startZoom) {							
				//get both touches
				Touch touchZero = Input.GetTouch (0);
				Touch touchOne = Input.GetTouch (1);
									
				Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
				Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
				
				float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
				float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;
				//find the difference
				float deltaMagDiff = prevTouchDeltaMag - touchDeltaMag;
				
				// Changes under 3 pixels are ignored; fingers closing by 20 pixels add 3 degrees
				// with the default speed 0.15, clamped to the controller's zoom range.
				if (Mathf.Abs (deltaMagDiff) >= 3) {
					float fov = Camera.main.fieldOfView + (deltaMagDiff * perspectiveZoomSpeed);
					
					if (fov < cameraController.minZoom) {
						fov = cameraController.minZoom;
					}
					
					if (fov > cameraController.maxZoom) {
						fov = cameraController.maxZoom;
					}					
					
					// Applies the zoom and records it as the editor zoom through the controller.
					Main.cameraController.changeFieldOfView (fov);
					
					Main.cameraController.changeLastEditorFov ();
					
					Main.currentFieldOfView = Camera.main.fieldOfView;
				}
			}
		}
	}

	/**
	 * public function for enabling camera drag
	 */	
	public static void setEnable(bool enabled)
	{		
		// Disabling stops any fling and LateUpdate panning until the next touch; enabling resyncs
		// the touch point to the camera position.
		enable = enabled;

		if (!enable)
		{
			instance.speed = 0;
			instance.offset.x = instance.offset.y = 0;
			enableLateUpdate = false;
		}  			
		else
		{
			instance.currentTouchPosition = instance.targetCamera.transform.position;
		}

		// The component's own enabled flag follows, so Update and LateUpdate stop running while
		// disabled.
		if (!enabled) {
			instance.enabled = false;
		} else {
			instance.enabled = true;
		}

	}
	
	/// <summary>
	/// Set by the first touch and cleared by setEnable(false); LateUpdate does nothing while it is
	/// false.
	/// </summary>
	private static bool enableLateUpdate = false;
   
	void LateUpdate()
	{
        if (!enable || !enableLateUpdate)
        {
            return;
        }
        // With difference fixed at 50000 the clamp range is ±50000 vertically and ±50000 times the
        // aspect horizontally; the border checks in LerpToTouchPosition do the practical bounding.
        difference = 50000;

        if (difference > 0)
        {
            xClamp.x = -difference * targetCamera.aspect;
            xClamp.y = difference * targetCamera.aspect;
            yClamp.x = -difference;
            yClamp.y = difference;
        }
        else
        {
            xClamp.x = difference * targetCamera.aspect;
            xClamp.y = -difference * targetCamera.aspect;
            yClamp.x = difference;
            yClamp.y = -difference;
        }

        LerpToTouchPosition();
	}
	
	/// <summary>
	/// Picks the world point at a screen depth of twice the camera's negated z: a camera at z -10
	/// projects 20 units ahead.
	/// </summary>
	Vector3 setTouchPoint (Vector3 screenTouchPosition)
	{		
		Vector3 screenPoint = new Vector3 (screenTouchPosition.x, screenTouchPosition.y, - targetCamera.transform.position.z * 2);		
		return targetCamera.ScreenToWorldPoint (screenPoint);
	}
	
    /// <summary>
    /// Records the touch as first, previous and current point; offset keeps the touch-to-camera gap
    /// so the camera does not jump when the drag starts.
    /// </summary>
    void TouchBegan (Vector3 screenTouchPosition)
    {
        LeanTween.cancel(gameObject);

        touchBegan = true;
        enableLateUpdate = true;
        moveBack = false;

        speed = maxSpeed;

        targetCameraPosition = targetCamera.transform.position;
        lastCamPos = targetCamera.transform.position;

        previousTouchPosition = setTouchPoint(screenTouchPosition);

        firstTouchPosition = setTouchPoint(screenTouchPosition);

        currentTouchPosition = setTouchPoint(screenTouchPosition);

        offset = currentTouchPosition - targetCameraPosition;


        if (toolPanel.toolState != ToolPanel.ToolState.drag)
        {            
            dragButton.showHighlight();
        }
    }
	
	void TouchMoved (Vector3 screenTouchPosition)
	{
		previousTouchPosition = currentTouchPosition;		
		currentTouchPosition = setTouchPoint (screenTouchPosition);						
	}
	
	/// <summary>
	/// Pushes the current point on by releaseFactor times the last step so the camera glides at
	/// half speed: a step of 0.4 with factor 6 adds 2.4. The fling opposes the camera's last
	/// direction, since the camera moves opposite the finger.
	/// </summary>
	void TouchRelease ()
	{		
		speed = maxSpeed/2;			
		
		float touchXDif = Mathf.Abs (currentTouchPosition.x - previousTouchPosition.x);
		if (hDir == "right") {
			touchXDif = -touchXDif;
		}
		float touchYDif = Mathf.Abs (currentTouchPosition.y - previousTouchPosition.y);	
		if (vDir == "bottom") {
			touchYDif = -touchYDif;
		}						
		
		currentTouchPosition.x += touchXDif * releaseFactor;
		currentTouchPosition.y += touchYDif* releaseFactor;
		
		// Without any motion the camera stops and offset is cleared.
		if (Vector2.Distance (currentTouchPosition, previousTouchPosition) == 0) {
			speed = 0;
			offset.x = offset.y = 0;
		}					

		touchBegan = false;
		
		if (toolPanel.toolState != ToolPanel.ToolState.drag)
        {
            dragButton.hideHighlight(); 
        }
		
	}
	
	/// <summary>
	/// The goal is the camera's start position minus the finger's travel: dragging right by 3 puts
	/// it 3 left of where the camera began. While touching, the rate is 15; afterwards it is speed.
	/// </summary>
	void LerpToTouchPosition ()
	{
		targetCameraPosition = targetCamera.transform.position;
	
		xDistance = currentTouchPosition.x - firstTouchPosition.x;
		yDistance = currentTouchPosition.y - firstTouchPosition.y;
		
		xMirrorPosition = (firstTouchPosition.x - (offset.x + xDistance));
		yMirrorPosition = firstTouchPosition.y - (offset.y + yDistance);
		
		float s = speed;
		
		if (touchBegan) {			
			s = 15;
		}		
		
		targetCameraPosition.x = Mathf.Lerp (targetCameraPosition.x, xMirrorPosition, s * Time.smoothDeltaTime);					
		targetCameraPosition.y = Mathf.Lerp (targetCameraPosition.y, yMirrorPosition, s * Time.smoothDeltaTime);

		targetCameraPosition.x = Mathf.Clamp (targetCameraPosition.x, xClamp.x, xClamp.y);
		targetCameraPosition.y = Mathf.Clamp (targetCameraPosition.y, yClamp.x, yClamp.y);
		
		// On hitting a clamp limit the drag origin is rebased to the current touch, so reversing
		// direction responds at once.
		if (clamped) {
			if (targetCameraPosition.x == xClamp.x || targetCameraPosition.x == xClamp.y) {							
				firstTouchPosition.x = currentTouchPosition.x;				
				offset.x = currentTouchPosition.x - targetCameraPosition.x;
			}
			
			if (targetCameraPosition.y == yClamp.x || targetCameraPosition.y == yClamp.y) {
				firstTouchPosition.y = currentTouchPosition.y;				
				offset.y = currentTouchPosition.y - targetCameraPosition.y;
			}
		}
		
		float newX = targetCameraPosition.x;
		float newY = targetCameraPosition.y;
		
		float forceX = 0;
		float forceY = 0;
		
		// Axes with scrolling off keep the camera's current coordinate.
		if (!scrollHorizontal) {
			newX = targetCamera.transform.position.x;
		}
		
		if (!scrollVertical) {
			newY = targetCamera.transform.position.y;
		}
		
		Vector3 pos = new Vector3 (newX, newY, targetCamera.transform.position.z);
		// pos keeps the unadjusted values; outBorder stays true only while the view lies inside
		// all four borders, and the border-limited values feed only the return tween.
		bool outBorder = true;		
		Vector2 frustrumSize = Utils.getFrustrumSize (targetCamera);
		
				
		// The return target overshoots the limit by 15 past the left, right and top borders; the
		// bottom uses the limit itself.
		if (newX <= cameraController.leftBorder.position.x + (frustrumSize.x * 0.5f)) {
			outBorder = false;
			newX = cameraController.leftBorder.position.x + (frustrumSize.x * 0.5f);
			forceX = newX - 15;		
		}
		if (newX >= cameraController.rightBorder.position.x - (frustrumSize.x * 0.5f)) {
			outBorder = false;
			newX = cameraController.rightBorder.position.x - (frustrumSize.x * 0.5f);
			forceX = newX + 15;		
		}
		
		if (newY >= cameraController.topBorder.position.y - (frustrumSize.y * 0.5f)) {
			outBorder = false;
			newY = cameraController.topBorder.position.y - (frustrumSize.y * 0.5f);
			forceY = newY + 15;		
		}
		
		if (newY <= cameraController.bottomBorder.position.y + (frustrumSize.y * 0.5f)) {
			outBorder = false;
			newY = cameraController.bottomBorder.position.y + (frustrumSize.y * 0.5f);		
			forceY = newY;		
		}			
		
		// While touching, or while the view is inside, the camera takes pos directly; otherwise it
		// starts one 0.6 s quartic ease-out tween toward the border target.
		if (!moveBack) {
			if (touchBegan || outBorder) {
				targetCamera.transform.position = pos;
			} else {
				if (!moveBack) {					
					moveBack = true;	
					
					if (forceX == 0) {
						forceX = newX;
					}
					
					if (forceY == 0) {
						forceY = newY;
					}
					
					Vector3 moveTo = new Vector3 (forceX, forceY, transform.position.z);				
					
					float moveBackTime = 0.6f;					
					
					LeanTween.moveLocal (gameObject, moveTo, moveBackTime).setEase (LeanTweenType.easeOutQuart);
				}	
			}
		}
		
		
		// Records the camera's direction of motion for the next release.
		if (targetCamera.transform.position.x > lastCamPos.x) {
			hDir = "right";
		} else {
			hDir = "left";
		}
		
		if (targetCamera.transform.position.y > lastCamPos.y) {
			vDir = "bottom";
		} else {
			vDir = "top";
		}
		
		lastCamPos = targetCamera.transform.position;
	}
}
