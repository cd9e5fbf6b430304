/// <summary>
/// Sheep that jumps when a vehicle touches it and settles back after reanimationTime seconds.
/// setTriggerEvent plays a sound and tweens the parent object 6 units above the recorded start
/// height; on completion, moveBack drops it to 2 units above. reanimate restores the start height
/// and allows triggering again, so the enable flag limits it to one jump per cycle.
/// </summary>
public class Sheep : UnityEngine.MonoBehaviour {
    public UnityEngine.GameObject parentObject;
    public UnityEngine.Vector3 defaultPosition;
    public float reanimationTime = 60f;
    private bool enable = true;
    private void Start() {
        defaultPosition = base.transform.position;
    }

    public void setTriggerEvent() {
        SoundFX.playSound("sheep");
        // onCompleteTarget sends the moveBack callback to this object rather than to the tweened
        // parent.
        iTween.MoveTo(parentObject, iTween.Hash("y", defaultPosition.y + 6f, "easeType", iTween.EaseType.easeOutCirc, "time", 0.15f, "onComplete", "moveBack", "onCompleteTarget", base.gameObject));
        InvokeRepeating("reanimate", reanimationTime, 0f);
    }

    public void moveBack() {
        iTween.MoveTo(parentObject, iTween.Hash("y", defaultPosition.y + 2f, "easeType", iTween.EaseType.easeOutBounce, "time", 0.3f));
    }

    private void reanimate() {
        enable = true;
        iTween.MoveTo(parentObject, iTween.Hash("y", defaultPosition.y, "easeType", iTween.EaseType.easeOutBounce, "time", 0.3f));
    }

    private void OnTriggerEnter2D(UnityEngine.Collider2D coll) {
        // Entry reacts only while a vehicle is being touched, whereas the stay handler reacts only
        // while none is.
        if (!TouchManager.toolEnable && TouchManager.touchVehicle) {
            VehicleBase vehicle = coll.transform.GetComponent<VehicleBase>();
            if (vehicle && enable) {
                enable = false;
                setTriggerEvent();
            }
        }
    }

    private void OnTriggerStay2D(UnityEngine.Collider2D coll) {
        if (!TouchManager.toolEnable && !TouchManager.touchVehicle) {
            VehicleBase vehicle = coll.transform.GetComponent<VehicleBase>();
            if (vehicle && enable) {
                enable = false;
                setTriggerEvent();
            }
        }
    }
}
