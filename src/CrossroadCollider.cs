/*
 * Forwards each exit of a VehicleBase from this trigger to the linked Crossroad's toggleGate,
 * tagged with this collider's type string.
 */
using UnityEngine;
public class CrossroadCollider : MonoBehaviour
{
    public Crossroad crossroad;
    public string type;
    private void OnTriggerExit2D(Collider2D coll)
    {
        VehicleBase vehicle = coll.transform.GetComponent<VehicleBase>();
        if (vehicle)
        {
            crossroad.toggleGate(type, vehicle);
        }
    }
}
