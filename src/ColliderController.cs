/*
 * Passes 2D collisions from a vehicle part to its WheelVehicle, but only while that vehicle is the
 * touch manager's active vehicle. On entry it reports the hit when a wheel scope is set, and it
 * refreshes ground contact. While contact lasts, a private flag is cleared; leaving the contact
 * sets it again.
 */
using UnityEngine;

public class ColliderController : MonoBehaviour
{



	public WheelVehicle vehicle;
    public VehicleWheel scope;
  public  Collider2D coll;

	private bool enable = true;

	void OnCollisionEnter2D (Collision2D collision)
	{
        if (Main.touchManager.activeVehicle == vehicle)
        {
            if (scope)
            {
                vehicle.setHit(collision);
            }
            if (vehicle)
            {
                vehicle.setWheelGround();
            }
        }
    }

	void OnCollisionStay2D (Collision2D other)
	{
        if (Main.touchManager.activeVehicle == vehicle)
        {
            if (enable)
            {
                // The flag clears only when both the max and min corners of this collider's bounds
                // lie inside the other collider.
                if (other.collider.OverlapPoint(coll.bounds.max))
                {

                    if (other.collider.OverlapPoint(coll.bounds.min))
                    {
                        enable = false;
                    }

                }
            }
        }

	}

	void OnCollisionExit2D (Collision2D other)
	{
        if (Main.touchManager.activeVehicle == vehicle)
        {
            if (!enable)
            {
                enable = true;
            }
        }
	}

}
