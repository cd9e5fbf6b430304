/*
 * Adds a UI camera from the "GUI/UICamera" resource, matching the main camera's position and
 * orthographic size. remove destroys the camera added most recently.
 */
using UnityEngine;
public class UICamera : MonoBehaviour
{
    static GameObject instance;

    public static void add()
    {
        instance = Instantiate(Resources.Load("GUI/UICamera") as GameObject);
        instance.transform.position = Camera.main.transform.position;
        instance.GetComponent<Camera>().orthographicSize = Camera.main.orthographicSize;
    }

    public static void remove()
    {
       Destroy(instance);   
    }
}
