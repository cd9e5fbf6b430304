/*
 * Component with empty Start and Update; it does nothing.
 */
using UnityEngine;

public class MissionStartAnimation : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
