/*
 * Tracks which gate a vehicle entered through: registerTrigger latches the first gate type and
 * hides colliderTriggger for bottom entries; onExit clears the latch and shows it again only when
 * the exit is through a different gate.
 */
using UnityEngine;
public class CrossroadGate : MonoBehaviour
{
    public GameObject colliderTriggger;

    private bool isActive;
    private string inGate;
    public void registerTrigger(string gateType){
        if (!isActive)
        {
            isActive = true;
            inGate = gateType;
            if (gateType == "bottom")
            {
                colliderTriggger.SetActive(false);
            }
        }
    }

    public void onExit(string gateType)
    {
        if (gateType != inGate)
        {
            isActive = false;
            inGate = string.Empty;
            colliderTriggger.SetActive(true);
        }
    }
}
