/*
 * Switches a crossroad between two ramp layouts: openTopGate shows the top ramp and the bottom
 * button, and openBottomGate restores the bottom ramp and top button, each recording the matching
 * enableDirection.
 */
using UnityEngine;
public class Crossroad : MonoBehaviour
{
    public GameObject rampBottom;
    public GameObject rampTop;
    public string direction;
    public GameObject topButton;
    public GameObject bottomButton;
    private string enableDirection = "up";
    private bool enable = true;
    /// <summary>
    /// The starting layout matches openBottomGate, except that topButton keeps its scene state.
    /// </summary>
    private void Start()
    {
        rampTop.SetActive(false);
        rampBottom.SetActive(true);
        bottomButton.SetActive(false);
    }

    public void openTopGate()
    {
        print("openTopGate");
        enableDirection = "down";
        rampTop.SetActive(true);
        rampBottom.SetActive(false);
        topButton.SetActive(false);
        bottomButton.SetActive(true);
    }

    public void openBottomGate()
    {
        enableDirection = "up";
        rampTop.SetActive(false);
        rampBottom.SetActive(true); 
        topButton.SetActive(true);
        bottomButton.SetActive(false);
    }

    public void toggleGate(string type, VehicleBase vehicle)
    {
    }
}
