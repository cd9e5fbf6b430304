/// <summary>
/// Border that pushes a vehicle back into the scene: 0.2 seconds after a vehicle collides, the
/// stored vehicle, if any, gets a large force. The stored vehicle is refreshed while contact lasts
/// and cleared on exit, so a vehicle that leaves before the delay is not pushed.
/// </summary>
public class SceneBorder : UnityEngine.MonoBehaviour {
    public enum State {
        left,
        right
    }

    public State state;
    private WheelVehicle wheelVehicle;
    private void OnCollisionEnter2D(UnityEngine.Collision2D coll) {
        wheelVehicle = coll.transform.GetComponent<WheelVehicle>();
        if (wheelVehicle) {
            LeanTween.delayedCall(base.gameObject, 0.2f, ejectVehilce);
        }
    }

    private void OnCollisionStay2D(UnityEngine.Collision2D coll) {
        wheelVehicle = coll.transform.GetComponent<WheelVehicle>();
    }

    private void ejectVehilce() {
        if (wheelVehicle) {
            LeanTween.cancel(base.gameObject);
            // The force is relative to the vehicle's own rotation, so it points backward and down
            // in the vehicle's frame rather than toward a fixed side.
            UnityEngine.Vector2 relativeForce = new UnityEngine.Vector3(-150000f, -12000f);
            wheelVehicle.body.AddRelativeForce(relativeForce);
            wheelVehicle = null;
        }
        print("ejectVehilce -> " + wheelVehicle);
    }

    private void OnCollisionExit2D(UnityEngine.Collision2D coll) {
        wheelVehicle = coll.transform.GetComponent<WheelVehicle>();
        if (wheelVehicle) {
            wheelVehicle = null;
        }
    }
}
