/*
 * Manages the row of page dots: addDot places each new dot 2.25 units right of the last, resetDot
 * destroys them all and returns the row to x = 0, and setDot highlights one.
 */
using System.Collections.Generic;
using UnityEngine;

public class NaviDots : MonoBehaviour
{
    public GameObject dotPrefab;
    public float xPos;

    int id;
    NaviDot currentDot;
    public int currentDotID;
    public List<NaviDot> dots = new List<NaviDot>();

    public void addDot()
    {
        GameObject dot = Instantiate(dotPrefab);
        dot.transform.SetParent(transform);
        dot.transform.position = new Vector3(xPos, transform.position.y, 0);
        dot.GetComponent<NaviDot>().init(id);
        dots.Add(dot.GetComponent<NaviDot>());

        id++;
        xPos += 2.25f;
    }

    public void setToCenter()
    {
        // With three dots, xPos is 6.75, so the row moves to x = -3.125.
        transform.position = new Vector3(-((xPos - 0.5f) / 2), transform.position.y, transform.position.z);
    }

    public void resetDot()
    {
        id = 0;
        xPos = 0;
        currentDot = null;

        foreach(NaviDot dot in dots)
        {
            dot.deleteItem();
        }

        dots.Clear();
        transform.position = new Vector3(0, transform.position.y, transform.position.z);
    }

    public void setDot(int dotID)
    {
        currentDotID = dotID;
        // With zero or one dot, only currentDotID is stored; with more, dotID must be a valid
        // index.
        if(dots.Count > 1)
        {
            if(currentDot)
            {
                currentDot.setInactive();
            }

            dots[dotID].setActive();
            currentDot = dots[dotID];
        }
    }
}
