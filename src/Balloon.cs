/*
 * One balloon of a group. Touching an object tagged "topWall" pops it, but only after the group
 * has captured a vehicle. Popping spawns a particle, deactivates the balloon and reports to the
 * owning Balloons so it can count pops.
 */
using UnityEngine;

public class Balloon : MonoBehaviour
{
    public Balloons balloons;
    public Rigidbody2D body;

    Vector3 defaultPosition;

    void Start()
    {
        body = transform.GetComponent<Rigidbody2D>();
        defaultPosition = transform.position;

    }

    public void hideBalloon()
    {
        if(balloons.captured && gameObject.activeSelf) {
            ToolPanelUtils.addParticle(transform.parent.transform, transform.localPosition);
            gameObject.SetActive(false);
            balloons.countBallons();
        }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if(coll.transform.tag=="topWall") {
            hideBalloon();
        }
    }
}
