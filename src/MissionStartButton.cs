/*
 * Mission entry button. On Start it takes colors from the mission's color theme and shows only the
 * icon child named after the mission. activate shows it and plays the active animation.
 * openMission passes the button's offset from the camera to MissionManager and hides the button.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class MissionStartButton : MonoBehaviour
{
    public Animator anim;
    public FixedSizeItem fixedSizeItem;
    public string missionName;
    public string vehicleName;
    public Transform iconHolder;

    public SpriteRenderer bg;
    public SpriteRenderer face;

    public Transform test;

    public void Start()
    {
        MissionColors.setColorTheme(missionName);
        bg.color = MissionColors.bottonBorder;
        face.color = MissionColors.panelBG;

        foreach (Transform icon in iconHolder)
        {
            if (icon.name != missionName)
            {
                icon.gameObject.SetActive(false);
            }
            else
            {
                icon.gameObject.SetActive(true);

                SpriteRenderer spriteRenderer = icon.GetComponent<SpriteRenderer>();
                spriteRenderer.color = MissionColors.bottonIcon;
            }
        }
    }

    public void activate()
    {
        gameObject.SetActive(true);
        fixedSizeItem.toggleZoom();
        anim.Play("MissionButtonActive");
    }

    public void deactivate()
    {
        gameObject.SetActive(false);
        anim.Play("MissionButtonDefault");
    }

    public void openMission()
    {
        // Offset from the camera in world units with z dropped. A zoom of 1 leaves it unchanged,
        // and MissionStartPanel uses it as the circle's starting local position.
        Vector3 offset = transform.position - Camera.main.transform.position;
        float zoom = 1;
        Vector3 buttonPos = new Vector3(offset.x * zoom, offset.y * zoom, 0);

        // replay is false, so the start panel opens.
        Main.missionManager.openStartPanel(missionName, vehicleName, transform.parent.transform.position.x, buttonPos, false);
        deactivate();
    }
}
