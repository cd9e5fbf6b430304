/*
 * Holds scene references for other code to read: air vehicles, animated items, four border
 * transforms and a bottom collider.
 */
using System.Collections.Generic;
using UnityEngine;

public class Scene : MonoBehaviour
{
    public List<AirVehicle> airVehicles;
    public GameObject[] animatedItems;
    public GameObject airVehicleHolder;
    public Transform leftBorder;
    public Transform rightBorder;
    public Transform topBorder;
    public Transform bottomBorder;
    public Collider2D bottomCollider;
}
