using System.Collections.Generic;
using UnityEngine;

public class Bird : MonoBehaviour
{
	//List of all Birds within Garage Scene
	public List<GameObject> birds;
	private GameObject currentItem;

	//Directions and screen size of the scene
    private string direction;
    private Vector2 screenSize;
    private float screenWidth;

	//The absolute position of the camera within the scene
    private float xPos, xEndPos;
    private float yPos, yEndPos;
    private float zPos;

	//Call this method at the first frame when the script gets enable (before Update)
    void Start()
    {
        screenSize = Utils.getScreenSize();
        // This is half the screen width, e.g. 1920 gives 960.
        screenWidth = screenSize.x - screenSize.x / 2;
    }

	//Call startFly after 3 seconds
    public void setToStartPosition()
    {
        // startFly runs after a 3 second delay.
        InvokeRepeating("startFly", 3f, 0f);
    }

	//Disable the Bird within the Scene
    public void hideBird()
    {
        gameObject.SetActive(false);
    }

    void startFly()
	{
    }

    void onComplete()
    {
    }
}
