/*
 * Reads the mouse (in the editor) or touches (on a device) every frame and sends the press to
 * gameplay or to the level editor. In gameplay a press drives or switches the active vehicle. In
 * the editor it picks, drags, double-tap deletes, draws with the pen or erases. Static and
 * instance flags carry gesture state between frames. When the input count falls to zero, the
 * release branch finishes any drag and resets those flags. mouseIsDown becomes true at the end of
 * the first frame with input, so blocks guarded by !mouseIsDown run only on the press frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class TouchManager : MonoBehaviour
{


	/// <summary>
	/// Cleared on release and set after the first input frame; code uses it to tell a new press
	/// from a held one.
	/// </summary>
	public static bool mouseIsDown = false;
	public static bool touchEnable = true;
	public static bool dragItemIn = false;
	public static bool cancelTouch = false;
	public static bool moveVehicle = false;
	public static bool stopVehicle = false;
	public static bool touchUIElement = false;
	public static bool touchUIBorder = false;
	public static bool touchVehicle = false;
	public static bool addNewVehicle = false;
	public ToolPanel toolPanel;
	public DriveButton leftDriveButton;
	public DriveButton rightDriveButton;
	public GameObject leftBottom;
	public Collider2D bottomCollider;
	public WheelVehicle activeVehicle;
	public WheelVehicle dragedVehicle;
	public static WheelVehicle previousVehicle;
	public Grid grid;
	public static string moveDirection;
	public bool movingVehicle;
	public bool startErase;
	public Transform colliderHolder;

	[HideInInspector]
	public WheelVehicle wheelVehicle;

	[HideInInspector]
	public ColliderItem colliderItem;

	[HideInInspector]
	public Pen pen;


	[HideInInspector]
	public static List<Transform> hiddenItems = new List<Transform>();

	[HideInInspector]
	public static bool toolEnable;

	[HideInInspector]
	public bool deleteItem;

	[HideInInspector]
	public bool doubleClick;

	[HideInInspector]
	public ColliderItem currentColliderItem;

	[HideInInspector]
	public bool missionMode;

	private Vector2 screenSize;

	private Balloon selectedBalloon;
	private bool enableToMove = true;
	/// <summary>
	/// SmoothDamp's reference velocity, kept between frames for the current collider item.
	/// </summary>
	private Vector3 velocity = Vector3.zero;

	/// <summary>
	/// Together with lastGridID this detects a double tap: two presses within 0.25 s on the same
	/// grid cell delete the item.
	/// </summary>
	private float startClickTime;
	private Vector2 lastGridID;


	private Vector3 startPenPos;
	private float startPenTime;

	private List<int> fingerIds;
	private GameObject scene;
	public static int inputLength;
	private Touch currentTouch;
	private Vector3 touchPos;
	private Vector3 startPos;
	private Vector3 worldPoint;
	public bool changeCar;

	public bool openUIPanel;



	void Start ()
	{
		fingerIds = new List<int> ();

		scene = GameObject.Find ("Scene");
		screenSize = Utils.getScreenSize ();
	}

	/// <summary>
	/// Enabling sets the grid and vehicles to edit mode, allows camera dragging, stops the balloon
	/// sound and unloads unused assets. Disabling switches back to game mode, saves level data and
	/// deactivates the tools.
	/// </summary>
	public void toggleToolPanel (bool enabled)
	{
		toolEnable = enabled;
		if (enabled) {
			enableScrollPanel (true);
			grid.setToEditMode ();
			Vehicles.setToEditMode ();
			SoundFX.stopSound ("balloonFly");
			Main.unloadUnusedAssets ();

		} else {
			enableScrollPanel (false);
			grid.setToGameMode ();
			Vehicles.setToGameMode ();
			Main.saveOnlyLevelData ();
			toolPanel.deactivateTools ();
		}

	}

	public void setStartpageView ()
	{
		enableScrollPanel (false);

	}

	public void enableScrollPanel (bool enable)
	{
		CameraDrag.setEnable (enable);

	}

	/// <summary>
	/// The depth is the negated camera z, so a camera at z = -10 maps the screen point onto the z =
	/// 0 plane at distance 10. worldPoint keeps the z; touchPos keeps only x and y.
	/// </summary>
	void setTouchPos (Vector3 coords)
	{
		float distanceToScreen = Camera.main.transform.position.z * -1;
		Vector3 pos = new Vector3 (coords.x, coords.y, distanceToScreen);
		this.worldPoint = Camera.main.ScreenToWorldPoint (pos);
		this.touchPos = new Vector2 (worldPoint.x, worldPoint.y);
	}

	/// <summary>
	/// Resets the input count and switches off physics on every vehicle in Vehicles.vehicles.
	/// </summary>
	public void stopLevel ()
	{
		inputLength = 0;
		foreach (WheelVehicle vehicle in Vehicles.vehicles) {
			vehicle.deactivatePhysics (vehicle.transform);
		}
	}

	/// <summary>
	/// For a level that is not new, the current active vehicle gets its physics back after the
	/// camera resets.
	/// </summary>
	public void prepareLevel (bool newLevel)
	{

		inputLength = 0;
		Main.cameraController.setToStartPosition ();
		if (!newLevel && activeVehicle) {
			activeVehicle.activatePhysics (activeVehicle.transform);
		}
	}



	void Update ()
	{
		// In the editor the left mouse button counts as one touch; on a device the real touch
		// count is used.
		if (Application.isEditor && Input.GetMouseButtonDown (0)) {
			inputLength = 1;

		}
		if (Application.isEditor && Input.GetMouseButtonUp (0)) {
			inputLength = 0;
		}

		if (!Application.isEditor) {
			inputLength = Input.touchCount;
		} 

		if (currentColliderItem) {
			float time = currentColliderItem.dampTime;

			Vector3 current = currentColliderItem.transform.localPosition;
			Vector3 target = currentColliderItem.previewPos; 

			// The next line assigns the target directly, so the item ends each frame exactly at
			// previewPos.
			currentColliderItem.transform.localPosition = Vector3.SmoothDamp (current, target, ref velocity, time * Time.smoothDeltaTime);
			currentColliderItem.transform.localPosition = target;

		}




		// No touch handling happens while touch is disabled or a UI panel is open.
		if (touchEnable && !openUIPanel) {
		
			Vector3 coords;
			int id = 0;

	

			// Release branch: runs every frame with no input, ends whatever gesture was active,
			// then clears the shared state.
			if (inputLength <= 0) {


			  touchUIElement = false;
			  currentColliderItem = null;
				fingerIds = new List<int> ();
			

				if (!dragedVehicle) {
					// Releasing after a drive press stops the active vehicle, unless tools are on
					// or a vehicle itself was being held.
					if (mouseIsDown && !toolEnable) {
						if (activeVehicle) {
							if (!touchVehicle) {
								activeVehicle.stopDrive ();
							}
						}
					}
				} else {
					dragedVehicle.stopDrag ();

				}

				if (colliderItem) {
					// An item released on its original grid cell, with a tool item chosen, gets an
					// overlay of that item through the pen and stops with false; otherwise it
					// stops with true.
					if (!colliderItem.changedGridID && toolPanel.currentItemName != "none") {

						toolPanel.pen.addOverlay (touchPos, toolPanel.currentItemName, colliderItem);

						colliderItem.stopDrag (false);

					} else {
						colliderItem.stopDrag (true);
					}
					colliderItem = null;

					if (doubleClick)
						doubleClick = false;
				}



				if (toolPanel.pen.startDragging) {
					if (!dragItemIn) {
						toolPanel.pen.stopDrag ();
					}

				}

				if (toolPanel.eraser.isActive) {
					toolPanel.eraser.stopDrag ();
				}
				// A newly added vehicle released inside the scene plays the build sound and
				// particle.
				if (addNewVehicle && !wheelVehicle.isOutsideScene) {

					SoundFX.playSound ("editor_build");
					ToolPanelUtils.addParticle (wheelVehicle.transform.parent.transform.parent.transform, wheelVehicle.transform.position);
				}

				touchVehicle = false;
				wheelVehicle = null;
				dragedVehicle = null;
				toolPanel.dragInVehicle = false;
				addNewVehicle = false;
				dragItemIn = false;
				cancelTouch = false;
				enableToMove = true;
				selectedBalloon = null;
				mouseIsDown = false;
				startErase = false;




			} else {
				// With input present, the mouse or the first touch sets touchPos and worldPoint
				// for the rest of this frame.
				if (Application.isEditor) {
					coords = Input.mousePosition;
				} else {
					coords = Input.GetTouch (0).position;
				}

				setTouchPos (coords);
			
			}

    

			// While a pen item is being dragged in, it follows the pointer. A second finger
			// deletes the pen, and lifting all input stops the drag.
			if (dragItemIn) {
				if (toolPanel.pen.isActive) {
					
					toolPanel.pen.dragItem (Utils.getTouchPos (Input.mousePosition));

					if (Input.touchCount >= 2) {
						toolPanel.pen.deletePen ();
						dragItemIn = false;
					}

					if (inputLength == 0) {
						toolPanel.pen.stopDrag ();
						dragItemIn = false;
					}
				}
			}



			// A vehicle dragged in from the tool panel follows worldPoint and keeps the active
			// vehicle's z.
			if (dragItemIn && toolPanel.dragInVehicle) {
				Vector3 newPos = new Vector3 (worldPoint.x, worldPoint.y, activeVehicle.transform.position.z);
				movingVehicle = false;
				dragedVehicle = wheelVehicle;       
				wheelVehicle.drag (newPos);

			}


			for (int i = 0; i < inputLength; i++) {
				if (Application.isEditor) {
					id = 0;
				} else {
					// currentTouch is always the first touch, while id comes from touch i, so only
					// the loop pass whose fingerId is 0 runs the editing block below.
					currentTouch = Input.GetTouch (0);
					id = Input.GetTouch (i).fingerId;
				}

				Ray2D ray = new Ray2D (new Vector2 (touchPos.x, touchPos.y), new Vector3 (0, 0, 1));
				// hit drives the gameplay checks; allHits is scanned on the press frame to choose
				// among overlapping editor items.
				RaycastHit2D hit = Physics2D.Raycast (ray.origin, ray.direction, 1f);

				RaycastHit2D[] allHits = Physics2D.RaycastAll (ray.origin, ray.direction);
				Collider2D coll = hit.collider;

				changeCar = false;


				// Gameplay path: tools off, no UI element and no vehicle held.
				if (!dragItemIn && !toolEnable && !touchUIElement && !touchVehicle) {
					if (coll) {
						MissionStartButton mission = coll.GetComponent<MissionStartButton> ();
						if (mission && !openUIPanel) {
							openUIPanel = true;
							mission.openMission ();
						}


						// Touching a vehicle other than the camera's vehicle marks a car change
						// instead of driving.
						wheelVehicle = getWheelVehicle (coll);
						if (wheelVehicle && wheelVehicle != Main.cameraController.vehicle) {
							changeCar = true;
                                
						}
					}

					if (!changeCar && !openUIPanel) {
						if (coll) {
							selectedBalloon = coll.GetComponent<Balloon> ();
						}

						if (enableToMove || inputLength > 1) {
                     
							// The side of the screen picks the direction. With Screen.width 1920,
							// x = 900 gives "left" and x = 1200 gives "right". Endless drive
							// replaces this with the vehicle's own direction.
							if (!selectedBalloon && !wheelVehicle && inputLength >= 1) {
								string direction = "right";
								if (Input.mousePosition.x <= Screen.width / 2) {
									direction = "left";

								}
								if (activeVehicle.endlessDriveEnable) {
									direction = activeVehicle.direction;

								}
								activeVehicle.drive (touchPos, direction);
							}
						}


						// Any gameplay touch moves both drive buttons out if they are shown.
						if (leftDriveButton.isActice) {
							leftDriveButton.moveOut ();
							rightDriveButton.moveOut ();
						}
					
					}
				}


				// Selection and editing run only for id 0, which is the mouse or fingerId 0.
				if (id == 0) {
					deleteItem = false;



					if (outsideLeftBottom () && !touchUIElement) {

						if (coll && !mouseIsDown) {
							ColliderItem fxItem = null;
							ColliderItem pathItem = null;
							ColliderItem deco = null;
							ColliderItem bg = null;

							// get first all items for touch press
							foreach (RaycastHit2D hitEntry in allHits) {
								// Once a vehicle is found, later hits are skipped. colliderItem is
								// overwritten on each earlier hit, and each category keeps the
								// last item of its kind.
								if (!wheelVehicle) {
									Collider2D hitCollider = hitEntry.collider;
									ColliderItem hitItem = hitCollider.GetComponent<ColliderItem> ();
									wheelVehicle = getWheelVehicle (hitCollider);
                                 

									MissionStartButton mission = hitCollider.GetComponent<MissionStartButton> ();
									if (mission && !openUIPanel) {
										openUIPanel = true;
										mission.openMission ();
                                    
									}

									Balloon balloon = hitCollider.GetComponent<Balloon> ();
									if (balloon) {
                                    
										balloon.hideBalloon ();
									}
									colliderItem = hitItem;

									if (hitItem && hitItem.FX) {
										fxItem = colliderItem;

									}
									if (hitItem && hitItem.COLLIDER) {
										pathItem = colliderItem;

									}

									if (hitItem && hitItem.DECO) {
										deco = colliderItem;

									}
									if (hitItem && hitItem.BG) {
										bg = colliderItem;

									}
                              
								}
							}
                      
							// Priority is FX, then deco, then path (COLLIDER), then background. A
							// vehicle hit clears the item.
							if (!wheelVehicle) {
								if (fxItem) {
									colliderItem = fxItem;
								} else if (deco) {
									colliderItem = deco;

								} else if (pathItem) {
									colliderItem = pathItem;

								} else if (bg) {
									colliderItem = bg;

								}
							} else {
								colliderItem = null;
							}

							// In the editor, a press on an item is a double tap when it comes less
							// than 0.25 s after the last one on the same gridID. For example,
							// presses at 3.10 s and 3.30 s are 0.20 s apart, so the item is
							// deleted. Cancelling LeanTween drops the pending delayed
							// startDragItem.
							if (UI.state == UI.State.editor && colliderItem && !dragItemIn) {
								if (toolPanel.toolState != ToolPanel.ToolState.drag) {
									if (Mathf.Abs (Time.time - startClickTime) < 0.25f) {
										if (colliderItem.gridID == lastGridID) {
												
											ToolPanelUtils.addParticle (colliderItem.transform.parent.transform, colliderItem.transform.position);
											SoundFX.playSound ("editor_delete");
											colliderItem.deleteItem ();
											deleteItem = true;
											doubleClick = true;
											LeanTween.cancel (gameObject);
											colliderItem = null;

										}
									} else {
										if (toolPanel.toolState != ToolPanel.ToolState.erase)
											SoundFX.playSound ("editor_pointerDown");
									}
									startClickTime = Time.time;

									if (colliderItem)
										lastGridID = colliderItem.gridID;
								} else {

									colliderItem = null;
								}
							} else {
								colliderItem = null;
							}

							// Vehicle double-tap deletion works only outside the level state and
							// while more than one vehicle exists, so the last vehicle stays.
							// startClickTime is shared with item taps.
							if (UI.state != UI.State.level && Vehicles.vehicles.Count > 1) {
								if (wheelVehicle != null && !dragItemIn && toolPanel.toolState != ToolPanel.ToolState.drag) {
									if (Mathf.Abs (Time.time - startClickTime) < 0.25f) {

										ToolPanelUtils.addParticle (wheelVehicle.transform.parent.transform.parent.transform, wheelVehicle.transform.position);
										SoundFX.playSound ("editor_delete");
										Vehicles.deleteVehicle (wheelVehicle);
										deleteItem = true;
										doubleClick = true;
										LeanTween.cancel (gameObject);
									} else {
										SoundFX.playSound ("editor_pointerDown");
									}
									startClickTime = Time.time;

								}
							}
						}
             

                



						// On the press frame a tapped vehicle is grabbed. With tools on, this
						// needs an editable panel state and a single touch. A second finger
						// instead releases it and re-enables camera drag. Grabber-state vehicles
						// can be dragged only with tools on.
						if (!mouseIsDown) {


							if (!changeCar) {
								if (wheelVehicle && toolPanel.toolState != ToolPanel.ToolState.erase) {
									if (toolPanel.toolState != ToolPanel.ToolState.drag) {

										if (wheelVehicle.fxState != VehicleBase.FXState.grabber) {
											startPos = touchPos;
											if (!toolEnable) {
												touchVehicle = true;
											} else if (toolEnable && isEnableToEdit ()) {
												if (Input.touchCount <= 1) {
													touchVehicle = true;
													if (!Main.isMobil)
														enableScrollPanel (false);
												} else {
													touchVehicle = false;
													enableScrollPanel (true);
												}
											}

											if (!toolEnable || EditorPanelManager.state == EditorPanelManager.State.bottomTray) {
												wheelVehicle.startDrag ();
												dragedVehicle = wheelVehicle;
											}
										} else {
											if (toolEnable) {
												touchVehicle = true;
												dragedVehicle = wheelVehicle;
												wheelVehicle.startDrag ();
											}
										}

                              
                                   
									} 
								}
							} else {


								// A car change makes the tapped vehicle active and saves level
								// data, unless the active vehicle is in grabber state.
								if (activeVehicle.fxState != VehicleBase.FXState.grabber) {
									wheelVehicle.activateWheelVehicle ();
									Main.levelManager.saveOnlyLevelData ();

								}
							}
						}
					}



					if (outsideLeftBottom () && !touchUIElement && UI.state == UI.State.editor) {

						if (EditorPanelManager.state == EditorPanelManager.State.bottomTray) {    // only in builder

							if (colliderItem) {
								// start drag collider item
								if (Input.touchCount <= 1) {
									if (toolPanel.toolState == ToolPanel.ToolState.build) {
										if (outsideLeftBottom () && !colliderItem.isActive) {

											if (Input.touchCount <= 1) {
                                        
												colliderItem.setStartOffset (touchPos);

												// Dragging starts after a 0.5 s hold. A double-tap
												// delete or a pen start cancels the delayed call
												// through LeanTween.cancel on this object.
												LeanTween.delayedCall (gameObject, 0.5f, startDragItem);
											}


										} else {
											// An item that is already active simply follows the
											// pointer.
											colliderItem.dragItem (touchPos);
										}
									} else
										colliderItem = null;
								} else {
									// With two or more touches, the item's grid preview and scale
									// are reset and it is released.
									colliderItem.deleteGridPreview ();
									colliderItem.resetScale ();
									colliderItem = null;

								}

								if (Input.touchCount >= 2 && Main.isMobil && colliderItem) {

									colliderItem.stopDrag (true);

								}
							} 
							// start dragg pen

							if (toolEnable && outsideLeftBottom ()) {    // only for tools
																					
								// On a single-touch press in build state over empty space,
								// itemState decides whether the pen starts or a new car is placed.
								// On later frames the active pen follows the pointer.
								if (!colliderItem && !touchVehicle && !deleteItem && toolPanel.toolState == ToolPanel.ToolState.build) {
									if (toolEnable && !mouseIsDown && !toolPanel.pen.startDragging && toolPanel.currentItemName != "none" && Input.touchCount <= 1) {
										startPenPos = touchPos;
										startPenTime = Time.time;


										if (toolPanel.itemState == ToolPanel.ItemState.collider) {
											startDragPen ();

										} else if (toolPanel.itemState == ToolPanel.ItemState.car) {

											startDragCar ();

										}
									}
									if (toolEnable && mouseIsDown && toolPanel.currentItemName != "none" && toolPanel.pen.isActive) {
										toolPanel.pen.dragItem (touchPos);
									}



								}



								// On mobile a second finger deletes an active pen and stops an
								// active eraser.
								if (Input.touchCount >= 2 && Main.isMobil) {
									if (toolPanel.pen) {
										if (toolPanel.pen.isActive) {
											toolPanel.pen.deletePen ();
										}

									}

									if (toolPanel.eraser) {
										if (toolPanel.eraser.isActive) {
											toolPanel.eraser.stopDrag ();
										}
									}


								}


							}

							// With the erase tool selected, pressing empty space erases. This is skipped
							// while the EventSystem has a selected UI object.
							if (toolEnable && !mouseIsDown && toolPanel.toolState == ToolPanel.ToolState.erase && !toolPanel.eraser.isActive && !EventSystem.current.currentSelectedGameObject) {
								startErase = true;
								toolPanel.eraser.startDrag (touchPos, false);
							}

							// Erasing continues only while startErase is set by this press;
							// release clears it.
							if (toolPanel.eraser.isActive && startErase  && !EventSystem.current.currentSelectedGameObject) {
								toolPanel.eraser.dragItem (touchPos);
							}
						}
					}


					// A held vehicle follows worldPoint at the active vehicle's z. An extra finger
					// drops the hold.
					if (touchVehicle) {
						if (Input.touchCount <= 1) {

							if (wheelVehicle) {
								Vector3 newPos = new Vector3 (worldPoint.x, worldPoint.y, activeVehicle.transform.position.z);
								movingVehicle = false;
								wheelVehicle.drag (newPos);
							}
						} else {
							touchVehicle = false;
						}
					}

				}

				// Marks the press as held so press-frame blocks do not repeat on the next frame.
				if (!mouseIsDown) {
					mouseIsDown = true;

				}

			}

		}


	}

	/// <summary>
	/// Editing is refused while the editor panel is closing, car overview or item overview.
	/// </summary>
	bool isEnableToEdit ()
	{

		bool enable = true;


		if (EditorPanelManager.state == EditorPanelManager.State.closeOverview || EditorPanelManager.state == EditorPanelManager.State.carOverview || EditorPanelManager.state == EditorPanelManager.State.itemOverview) {
			enable = false;
		}
		return enable;
	}

	/// <summary>
	/// Delayed callback from the 0.5 s hold. It checks colliderItem again because a release or
	/// deletion may have cleared it.
	/// </summary>
	void startDragItem ()
	{
		if (colliderItem) {
			LeanTween.cancel (gameObject);
			colliderItem.startDrag (touchPos);

		}
	}
	/// <summary>
	/// Cancels any pending delayed item drag before the pen starts at the touch point.
	/// </summary>
	void startDragPen ()
	{

		if (toolPanel.pen) {
			LeanTween.cancel (gameObject);
			toolPanel.pen.startDrag (touchPos, toolPanel.currentItemName);
		}
	}

	/// <summary>
	/// Deactivates the previous vehicle and activates the new one. Passing the current active
	/// vehicle changes nothing.
	/// </summary>
	public void setActiveVehicle (WheelVehicle wheelVehicle)
	{
		if (activeVehicle && activeVehicle != wheelVehicle) {
           
			activeVehicle.setInactive ();
        

		}
		if (wheelVehicle != activeVehicle) {
			activeVehicle = wheelVehicle;
            

			activeVehicle.setActive ();
            
		}

	}

	/// <summary>
	/// Deletes any existing vehicle with the same item name, adds a new one through the grid and
	/// makes it active. The flags mark it as dragged in, so Update moves it and the release branch
	/// plays the build effect.
	/// </summary>
	void startDragCar ()
	{



		Vehicles.searchAndDeleteVehicle (toolPanel.currentItemName);


		wheelVehicle = grid.addVehicle (toolPanel.currentItemName);


		setActiveVehicle (wheelVehicle);



		addNewVehicle = true;
		dragItemIn = true;
		toolPanel.dragInVehicle = true;

	}

	/// <summary>
	/// Unlike startDragCar, this leaves dragItemIn and dragInVehicle unset.
	/// </summary>
	public void startDragNewVehicle (WheelVehicle vehicle)
	{
		addNewVehicle = true;
		wheelVehicle = vehicle;
		setActiveVehicle (wheelVehicle);




	}



	/// <summary>
	/// A ColliderController's vehicle wins over a VehicleTrigger's vehicle, which wins over a
	/// WheelVehicle on the collider itself. The result is null when none are present.
	/// </summary>
	WheelVehicle getWheelVehicle (Collider2D coll)
	{
		WheelVehicle wheelVehicle;

		wheelVehicle = coll.GetComponent<WheelVehicle> ();

		VehicleTrigger trigger = coll.GetComponent<VehicleTrigger> ();
		ColliderController colliderController = coll.GetComponent<ColliderController> ();

		if (trigger) {
			wheelVehicle = trigger.wheelVehicle;
		}
		if (colliderController) {
			wheelVehicle = colliderController.vehicle;
		}

		return wheelVehicle;
	}

	/// <summary>
	/// Compares the pointer's screen y with leftBottom's transform y. At or below it counts as
	/// inside; without leftBottom the result is always outside.
	/// </summary>
	public bool outsideLeftBottom ()
	{
		bool outside = true;
		if (leftBottom) {
			if (Input.mousePosition.y <= leftBottom.transform.position.y) {
				outside = false;
			}
		}
		return outside;
	}

	public void setOpenUIPanel (bool isOpen)
	{
		openUIPanel = isOpen;
	}

}
