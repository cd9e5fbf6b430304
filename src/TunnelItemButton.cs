/*
 * Registers itself with TunnelSystem on Awake and colours its shape from the current tunnel theme.
 */
using UnityEngine;
using UnityEngine.UI;
public class TunnelItemButton : MonoBehaviour
{
    public Image shape;
    public ItemButtonBase itemButtonBase;
    public GameObject spiral1;
    public GameObject spiral2;

    public void Awake()
    {
        TunnelSystem.registerButton(this);
    }

    public void setShapeColor()
    {
        this.shape.color = TunnelSystem.getColorTheme(TunnelSystem.currentID);

        // The item is marked unavailable once six or more tunnels exist, and available again below
        // that.
        if(TunnelSystem.tunnelList.Count >= 6)
            itemButtonBase.setAvailability(false);
        else
            itemButtonBase.setAvailability(true);
    }


    public void toggleSpiral(bool visibility)
    {

    }

}
