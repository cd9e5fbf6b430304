/*
 * Swaps which pieces are shown. setVisibility schedules toggleVisibility after 1.5 seconds, which
 * activates visible and deactivates every transform in hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class VisibleTrigger : MonoBehaviour {
    public List<Transform> hidden;
    public Transform visible;

    public void setVisibility()
    {
        InvokeRepeating("toggleVisibility", 1.5f, 0);
    }

    public void toggleVisibility()
    {
        visible.gameObject.SetActive(true);
        foreach(Transform piece in hidden)
        {
            piece.gameObject.SetActive(false);
        }
    }
}
