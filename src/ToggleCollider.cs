/// <summary>
/// Swaps colliders while a vehicle is in contact. activeCollider and the optional
/// activeColliderSwitch are enabled, and inactiveCollider and the optional inactiveColliderSwitch
/// are disabled. triggerExit chooses when this happens: on entry and on every stay frame when
/// false, or on leaving when true.
/// </summary>
public class ToggleCollider : UnityEngine.MonoBehaviour {
    public UnityEngine.Collider2D activeCollider;
    public UnityEngine.Collider2D inactiveCollider;
    public UnityEngine.Collider2D inactiveColliderSwitch;
    public UnityEngine.Collider2D activeColliderSwitch;
    public bool triggerExit;
    private void OnTriggerEnter2D(UnityEngine.Collider2D coll) {
        if (!triggerExit) {
            VehicleBase vehicle = coll.transform.GetComponent<VehicleBase>();
            if (vehicle) {
                activeCollider.enabled = true;
                inactiveCollider.enabled = false;
                // The switch colliders may be left unassigned; these checks skip them, so only the
                // two main colliders are required.
                if (inactiveColliderSwitch) {
                    inactiveColliderSwitch.enabled = false;
                }
                if (activeColliderSwitch) {
                    activeColliderSwitch.enabled = true;
                }
            }
        }
    }

    private void OnTriggerStay2D(UnityEngine.Collider2D coll) {
        // Repeating the swap on every stay frame reapplies it throughout contact, so if other code
        // changes these colliders while the vehicle is inside, they return to this state.
        if (!triggerExit) {
            VehicleBase vehicle = coll.transform.GetComponent<VehicleBase>();
            if (vehicle) {
                activeCollider.enabled = true;
                inactiveCollider.enabled = false;
                if (inactiveColliderSwitch) {
                    inactiveColliderSwitch.enabled = false;
                }
                if (activeColliderSwitch) {
                    activeColliderSwitch.enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// The same swap as on entry. Nothing in this class switches back.
    /// </summary>
    private void OnTriggerExit2D(UnityEngine.Collider2D coll) {
        if (triggerExit) {
            VehicleBase vehicle = coll.transform.GetComponent<VehicleBase>();
            if (vehicle) {
                activeCollider.enabled = true;
                inactiveCollider.enabled = false;
                if (inactiveColliderSwitch) {
                    inactiveColliderSwitch.enabled = false;
                }
                if (activeColliderSwitch) {
                    activeColliderSwitch.enabled = true;
                }
            }
        }
    }
}
