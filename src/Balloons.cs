/*
 * A balloon bundle that lifts a wheeled vehicle. On trigger contact it hides itself, pins its
 * hinge endpieces to the vehicle's body and gives the balloon bodies negative gravity so they
 * float upward. Each Balloon calls countBallons when popped. Once that count reaches the number of
 * bodies, the vehicle is released and reanimate is scheduled after reanimationTime seconds.
 * reanimate spawns a fresh "Balloons" item at the remembered start position, deletes this one and
 * clears the captured flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class Balloons : MonoBehaviour
{
    public ColliderItem colliderItem;
    public List<HingeJoint2D> endpieces;
    public List<Rigidbody2D> bodies;
    public List<Balloon> balloonList;
    public CircleCollider2D coll;

    public bool captured = false;
    public float reanimationTime = 60f;

    int balloonCount = 0;
    Vector3 defaultPosition;
    Rigidbody2D body;
    WheelVehicle vehicle;

    void Start()
    {
        captured = false;
        balloonCount = 0;
        setDefaultposition();
        body = transform.GetComponent<Rigidbody2D>();
    }

    public void setDefaultposition()
    {
        defaultPosition = transform.position;
    }

    void captureCar(WheelVehicle v)
    {
        // The root body and collider are switched off so the bundle stops reacting to physics and
        // triggers while it holds a vehicle.
        body.isKinematic = true;
        captured = true;
        coll.enabled = false;
        gameObject.SetActive(false);

        vehicle = v;
        vehicle.addBalloons(this);
        Quaternion rot = Quaternion.Euler(0f, 0f, 0f);
        // The vehicle's rotation is zeroed before the pins are attached, so the balloons hang from
        // an upright vehicle.
        vehicle.transform.rotation = rot;
        vehicle.setAddBalloons();

        for (int i = 0; i < endpieces.Count; i++)
        {
            HingeJoint2D pin = endpieces[i];
            pin.connectedBody = vehicle.body;
            Vector2 v2 = new Vector2(vehicle.eye.localPosition.x, vehicle.eye.localPosition.y);
            // Every endpiece is anchored at the vehicle's eye, using only its local x and y.
            pin.connectedAnchor =  v2;
        }

        for (int i = 0; i < bodies.Count; i++)
        {
            Rigidbody2D rb = bodies[i];
            // Negative gravity makes each balloon rise, and the high drag values keep the climb
            // and swing slow. The starting horizontal speed is twice the vehicle's: a vehicle
            // moving at 3 units/s starts the balloons at 6.
            rb.gravityScale = -41f;

            rb.angularDrag = 50f;
            rb.drag = 10f;
            
            rb.isKinematic = false;
            rb.velocity = new Vector2(vehicle.body.velocity.x * 2, 0);
        }

        SoundFX.playSound("balloonCatch");
        SoundFX.playSound("balloonFly");
        SoundFX.stopSound("Atmo");

        v.addStunt("balloon", gameObject);
    }

    public void countBallons()
    {
        balloonCount++;
        SoundFX.playSound("balloon");
        // With three bodies, the third pop brings balloonCount to 3 and releases the vehicle.
        if(balloonCount>=bodies.Count) {
            vehicle.removeBalloons(this);
            // Schedules the respawn reanimationTime seconds later, which is 60 unless set
            // otherwise.
            InvokeRepeating("reanimate", reanimationTime, 0);
            SoundFX.stopSound("balloonFly");
            SoundFX.playSound("Atmo");
        }
    }

    public void moveBallons(float vel)
    {
        foreach(Balloon balloon in balloonList)
        {
            if (balloon.gameObject.activeSelf)
            {
                balloon.body.velocity = new Vector2(vel, 0f);
            }
        }
    }

    void reanimate()
    {
        GameObject obj = Instances.getItem("Balloons");
        obj.name = "Balloons";

        ColliderItem item = obj.GetComponent<ColliderItem>();
        // The new bundle goes under this object's fourth ancestor and at the position stored by
        // setDefaultposition.
        obj.transform.SetParent(transform.parent.transform.parent.transform.parent.transform);
        obj.transform.position = defaultPosition;

        item.addToGame();
        // While a tool is enabled, the new item is only added to the game and not switched to game
        // mode.
        if (!TouchManager.toolEnable)
        {
            item.setToGameMode();
        }

        colliderItem.deleteItem();
        captured = false;
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (!TouchManager.toolEnable && !TouchManager.touchVehicle)
        {
            WheelVehicle vehicle = coll.transform.GetComponent<WheelVehicle>();
            if (vehicle)
            {
                if (!captured)
                {
                    captureCar(vehicle);
                }
            }
        }
    }

    /// <summary>
    /// Capture is also tried while a vehicle stays inside, so one that entered during tool or touch
    /// mode is still caught afterwards. The captured flag prevents a second capture.
    /// </summary>
    void OnTriggerStay2D(Collider2D coll)
    {
        if (!TouchManager.toolEnable && !TouchManager.touchVehicle)
        {
            WheelVehicle vehicle = coll.transform.GetComponent<WheelVehicle>();
            if (vehicle)
            {
                if (!captured)
                {
                    captureCar(vehicle);
                }
            }
        }
    }
}
