/// <summary>
/// Rocket that launches when a vehicle enters its trigger from above. It presses the switch sprite
/// down and plays sounds and particles. Then, each frame while enter is set, it drives the body
/// straight up with growing speed plus random sideways jitter. After reanimationTime seconds, reset
/// stops it and puts the body back at its start position. Leaving the trigger restores the switch
/// position, and triggers are ignored while a tool is in use or a vehicle is being touched.
/// </summary>
public class Rocked : UnityEngine.MonoBehaviour {
    public float reanimationTime = 60f;
    public UnityEngine.Rigidbody2D rocketBody;
    public UnityEngine.GameObject rocketSwitch;
    public UnityEngine.ParticleSystem particle;
    private UnityEngine.Vector3 rocketPos;
    private UnityEngine.Vector3 switchPos;
    private bool enter;
    private float currentVelocity;
    private float multiplier;
    private void Start() {
        switchPos = rocketSwitch.transform.position;
        rocketPos = rocketBody.transform.position;
    }

    private void Update() {
        if (enter) {
            rocketBody.velocity = new UnityEngine.Vector2(0f, currentVelocity);
            // The speed grows by a step that itself grows each frame. Starting at 0.001 with
            // multiplier 0, frame 1 adds 0, frame 2 adds 0.005 and frame 3 adds 0.01, so velocity
            // rises quadratically with the frame count.
            currentVelocity += 0.00025f * multiplier;
            multiplier += 20f;
            // insideUnitSphere.x lies between -1 and 1, so the body jumps up to 0.5 units left or
            // right each frame.
            float sideOffset = UnityEngine.Random.insideUnitSphere.x * 0.5f;
            rocketBody.transform.position = new UnityEngine.Vector3(rocketBody.transform.position.x + sideOffset, rocketBody.transform.position.y, rocketBody.transform.position.z);
        }
    }

    private void startRocket() {
        SoundFX.playSound("rocketSwitch");
        SoundFX.playSound("rocketStart");
        currentVelocity = 0.001f;
        multiplier = 0f;
        particle.Play();
        rocketSwitch.transform.position = new UnityEngine.Vector3(switchPos.x, switchPos.y - 0.45f, switchPos.z);
        InvokeRepeating("reset", reanimationTime, 0f);
    }

    private void reset() {
        enter = false;
        particle.Stop();
        rocketBody.velocity = new UnityEngine.Vector2(0f, 0f);
        rocketBody.transform.position = rocketPos;
    }

    private void OnTriggerEnter2D(UnityEngine.Collider2D coll) {
        if (!TouchManager.toolEnable && !TouchManager.touchVehicle) {
            VehicleTrigger vehicleTrigger = coll.transform.GetComponent<VehicleTrigger>();
            if (vehicleTrigger) {
                VehicleBase wheelVehicle = vehicleTrigger.wheelVehicle;
                // The vehicle's position minus its bottom offset must be at or above this object's
                // y. The enter check also blocks a second launch until reset clears it.
                if (!enter && wheelVehicle.transform.position.y - wheelVehicle.bottom.transform.localPosition.y >= base.transform.position.y) {
                    enter = true;
                    startRocket();
                }
            }
        }
    }

    private void OnTriggerExit2D(UnityEngine.Collider2D coll) {
        if (!TouchManager.toolEnable && !TouchManager.touchVehicle) {
            VehicleTrigger vehicleTrigger = coll.transform.GetComponent<VehicleTrigger>();
            if (vehicleTrigger) {
                rocketSwitch.transform.position = switchPos;
            }
        }
    }
}
