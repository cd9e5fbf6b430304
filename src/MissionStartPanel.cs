/*
 * Animated transition into a mission. openPanel hides all contents, applies the mission colors and
 * centers the panel on the camera. It then grows a circle from the button position to the center
 * in 0.25 seconds. onFadeIn shows the background, the headline and the content child named after
 * the mission, and plays its animation. Two seconds later fadeOut switches to the looping "start"
 * animation and slides the panel down one screen height. startMission then hides the panel and
 * starts the mission in MissionManager.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class MissionStartPanel : MonoBehaviour
{
    public GameObject contentHolder;
    public Text headline;
    public Image bg;
    public Image circle;
    string vehicleName;
    string missionName;

    float zPos;
    Vector3 startScale;

    private SkeletonAnimation skeletonAnimation;

    // Use this for initialization
    void Start()
    {
        gameObject.SetActive(false);
        // startScale is taken once, and openPanel resets the circle to it so every opening grows
        // from the same size.
        startScale = circle.transform.localScale;
    }

    public void hideContent()
    {
        foreach (Transform content in contentHolder.transform)
        {
            content.gameObject.SetActive(false);
        }
    }

    public void openPanel(string newMissionName, string newVehicleName, Vector3 buttonPos)
    {
        vehicleName = newVehicleName;
        missionName = newMissionName;

        hideContent();
        UI.setState(UI.State.mission);
        MissionColors.setColorTheme(newMissionName);
        headline.text = ContentData.getLabelText(missionName.ToLower() + "_headline");
        headline.color = MissionColors.panelText;
        circle.color = MissionColors.panelBG;
        bg.color = MissionColors.panelBG;
        bg.gameObject.SetActive(false);
        circle.gameObject.SetActive(true);
        headline.gameObject.SetActive(false);

        transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y,
            transform.position.z);
        circle.transform.localPosition = new Vector3(buttonPos.x, buttonPos.y, 0);
        circle.transform.localScale = startScale;
        // End scale of the circle as it grows to fill the panel.
        float scale = 2.18f;
        LeanTween.scale(circle.gameObject, new Vector3(scale, scale, scale), 0.25f).setEase(LeanTweenType.easeInCirc);
        LeanTween.moveLocal(circle.gameObject, new Vector3(0, 0, 0), 0.25f).setEase(LeanTweenType.easeInCirc)
            .setOnComplete(onFadeIn);

        gameObject.SetActive(true);

        SoundFX.playSound("gui_swoosh");
    }


    void onFadeIn()
    {
        bg.gameObject.SetActive(true);
        circle.gameObject.SetActive(false);
        headline.gameObject.SetActive(true);

        foreach (Transform content in contentHolder.transform)
        {
            if (content.name == missionName)
            {
                // skeletonAnimation is set only when a content child matches missionName, and
                // fadeOut uses it.
                skeletonAnimation = content.Find("animation").GetComponent<SkeletonAnimation>();
                skeletonAnimation.state.SetAnimation(0, "animation", false);
                content.gameObject.SetActive(true);

                Image icon = content.Find("icon").GetComponent<Image>();
                icon.color = MissionColors.panelIcon;
            }
        }

        // Runs fadeOut two seconds after the content appears.
        InvokeRepeating("fadeOut", 2, 0);
        SoundFX.playSound(missionName + "_start");
    }

    void fadeOut()
    {
        skeletonAnimation.state.SetAnimation(0, "start", true);
        Vector2 screen = Utils.getScreenSize();
        LeanTween.move(gameObject,
            new Vector3(gameObject.transform.position.x, Camera.main.transform.position.y - screen.y,
                zPos), 0.3f).setEase(LeanTweenType.easeInCirc).setOnComplete(startMission);
        SoundFX.playSound("gui_swoosh");
    }

    public void startMission()
    {
        UI.setState(UI.State.mission);
        Main.touchManager.setOpenUIPanel(false);
        gameObject.SetActive(false);
        Main.missionManager.startMission();
    }
}
