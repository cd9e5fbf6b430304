/*
 * Road hole filled by particle hits. activate shows the hole and enables the collider. The first
 * particle collision turns the hole into a hill, and every collision reports to the mission item.
 */
using UnityEngine;

public class Roadwork : MonoBehaviour
{
    public Collider2D coll;
    public MissionItem missionItem;
    public GameObject image;
    public GameObject hole;
    public GameObject hill;

    bool cleared;

    void Start()
    {
        coll.enabled = false;
        deactivate();
    }

    public void activate()
    {
        cleared = false;
        coll.enabled = true;
        hole.SetActive(true);
        hill.SetActive(false);
        coll.enabled = true;
    }

    public void deactivate()
    {
        hole.SetActive(false);
        hill.SetActive(false);
        coll.enabled = false;
    }

    void OnParticleCollision(GameObject other)
    {
        coll.enabled = false;
        if (!cleared)
        {
            cleared = true;
            hole.SetActive(false);
            hill.SetActive(true);
        }

        // countItem runs on every collision call, not just the first.
        missionItem.countItem();
    }
}
