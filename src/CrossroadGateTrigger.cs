/*
 * Reports vehicle entries and exits on this trigger to a CrossroadGate, naming itself by the enum
 * value's name, so the gate receives the string top, bottom or center.
 */
using UnityEngine;
public class CrossroadGateTrigger : MonoBehaviour
{
    public CrossroadGate gate;
    public Directions gateType;
	public enum Directions{
		top,
		bottom,
		center
	}
	private void OnTriggerEnter2D(Collider2D coll){
		VehicleBase vehicle = coll.transform.GetComponent<VehicleBase>();
		if (vehicle) {
            gate.registerTrigger(gateType.ToString());
		}
	}
    private void OnTriggerExit2D(Collider2D coll)
    {
        VehicleBase vehicle = coll.transform.GetComponent<VehicleBase> ();
      
        if (vehicle) {
            gate.onExit(gateType.ToString());
        }
    }
}
