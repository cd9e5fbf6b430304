/*
 * Touch-facing API of a wheeled vehicle built on VehicleBase. Each method turns an input or level
 * event (drag, drive, salto, balloon, grabber, lift, tunnel, curve) into a setState or setFXState
 * call, storing any related object first.
 */
using UnityEngine;

public class WheelVehicle : VehicleBase {


	public void setStartPosition( float xPos, float yPos, string dir, float rota){
		// The vehicle is lifted 0.2 above the given y, and dir "left" flips it before the rotation
		// is applied.
		transform.position = new Vector3 (xPos, yPos + 0.2f, 0f);
        if (dir == "left")
        {
            direction = dir;
            flipDirection();
        }
		Quaternion rotation = Quaternion.Euler (0, 0, rota); 
		transform.rotation = rotation;
	}

	public void startDrag(){
		setState (State.startDrag);
	}

	public void drag( Vector3 pos ){
		currentTouchPos = pos; 
		// Rotation is reset to zero on every drag update, so a dragged vehicle stays upright.
		Quaternion rotation = Quaternion.Euler (0, 0, 0); 
		transform.rotation = rotation;
		setState (State.drag);
	}

	public void stopDrag(){
		setState (State.stopDrag);
	}

	public void drive( Vector3 pos, string dir ){
		newDirection = dir;
		// Only stopDrive or just-dropped vehicles start driving; other states keep only the new
		// direction.
		if (state == State.stopDrive || state == State.stopDrag) {
			setState (State.startDrive);
		} else if ( state == State.startDrive || state == State.drive) {
			setState (State.drive);
		}
	}

	public void stopDrive(){
		
		setState (State.stopDrive);
		endlessDriveEnable = false;
	}

	public void activateWheelVehicle(){
		Main.touchManager.setActiveVehicle (this);
	}

	public void startSalto(){
		// A salto starts only while the mouse or touch is still held down.
		if( TouchManager.mouseIsDown ){
			setFXState( FXState.salto );
		}
	}

	public void startLoopSalto(){
		setSaltoState ();
	}

	public void setAddBalloons(){
		setFXState( FXState.balloon );
	}

	public void setRemoveFromBalloons(){
		toggleLayer (transform.parent.transform, "landVehicle");
	}

	public void setAddGrabber( Grabber gr ){
		grabber = gr;
		setFXState (FXState.grabber);
	}

	public void setAddLift( Lift lf ){
		lift = lf;
		setFXState (FXState.lift);
	}

	public void absorbToTunnel(){
		setFXState (FXState.tunnel);
	}

	public void absorbToCurve( Curve cr ){
		curve = cr;
		setFXState (FXState.curve);
	}

	public void deleteVehicle(){
		// Destroys the parent object, which takes its children with it. Destruction waits until
		// the end of the frame, which Vehicles.replaceVehicle relies on.
		Destroy (transform.parent.gameObject);
	}

}
