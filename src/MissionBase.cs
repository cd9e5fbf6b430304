/*
 * Shows a mission start button while a vehicle is inside this trigger, and only when no tool is
 * active and no vehicle is being touched. Entering sets enable to false and shows the button;
 * leaving sets it to true and hides it. deactivateCollider turns the zone off and hides the
 * button, and activateCollider turns it back on.
 */
using UnityEngine;

public class MissionBase : MonoBehaviour
{


    public MissionStartButton startButton;
    public Collider2D coll;

    private bool enable = true;


    void showButton()
    {
        startButton.activate();
    }

    void hideButton()
    {
        startButton.deactivate();
    }

    public void deactivateCollider()
    {
        enable = false;
        coll.enabled = false;
        hideButton();

    }

    public void activateCollider()
    {
        enable = true;
        coll.enabled = true;
    }

    void OnTriggerEnter2D(Collider2D coll)
    {


        if (!TouchManager.toolEnable && !TouchManager.touchVehicle)
        {
            VehicleBase vehicle = coll.transform.GetComponent<VehicleBase>();
            if (enable && vehicle)
            {
                enable = false;
                showButton();
            }
        }

    }

    void OnTriggerExit2D(Collider2D coll)
    {
        if (!TouchManager.toolEnable && !TouchManager.touchVehicle)
        {

            VehicleBase vehicle = coll.transform.GetComponent<VehicleBase>();
            if (!enable && vehicle)
            {
                enable = true;
                hideButton();
            }
        }
    }

}
