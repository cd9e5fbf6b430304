/*
 * Shows mission progress as a label, a bar whose width is set on baseImage, and the icon of the
 * current mission. For counted missions, startMission takes the count from currentSelection, and
 * each countItem lowers it and redraws the bar. The gasstation mission runs moveSlider instead,
 * which counts the label up until finishGasstation is called.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MissionCounter : MonoBehaviour
{


    public MissionManager missionManager;
    public Text label;
    public Image slider;
    public Image baseImage;
    public Transform iconHolder;

    private int itemCounter;

    private int percentCounter;

    void Awake()
    {

        itemCounter = 0;
        hideItem();
    }

    public void startMission()
    {
        if (Main.missionManager.missionName != "gasstation")
        {
            // The gasstation mission does not set a count and keeps the previous label.
            itemCounter = missionManager.currentSelection.Count;
            label.text = itemCounter.ToString();
        }

        foreach (Transform child in iconHolder.transform)
        {

            child.gameObject.SetActive(false);
            if (child.name == Main.missionManager.missionName)
            {
                child.gameObject.SetActive(true);
            }

        }

        setSlider();


        showItem();


        if (Main.missionManager.missionName == "gasstation")
        {
            percentCounter = 100;
            // Trace: the first pass lowers percentCounter from 100 to 99, shows "1$" and sizes the
            // bar from 99. The hundredth pass shows "100$" and calls finishGasstation.
            StartCoroutine(moveSlider());
        }
    }

    IEnumerator moveSlider()
    {

        yield return new WaitForEndOfFrame();
        percentCounter--;
        int labelValue = 100 - percentCounter;
        label.text = labelValue + "$";
        float sliderWidth = Utils.getSizeFromPercent(percentCounter, slider.rectTransform.sizeDelta.x);
        baseImage.rectTransform.sizeDelta = new Vector2(sliderWidth, baseImage.rectTransform.sizeDelta.y);

        for (int i = 0; i < 1; i++)
        {
            yield return null;
        }
        // Each pass waits for the end of a frame and one more frame, then starts a new coroutine
        // for the next step.
        if (percentCounter > 0)
        {
            StartCoroutine(moveSlider());
        }
        else
        {
            Main.missionManager.finishGasstation();
        }
    }

    public void deleteMission()
    {
        hideItem();
    }



    void hideItem()
    {
        gameObject.SetActive(false);
    }

    void showItem()
    {
        gameObject.SetActive(true);
    }

    public void countItem()
    {
        itemCounter--;
        label.text = itemCounter.ToString();

        setSlider();

        // Only exactly zero finishes the mission, after a one-second delay.
        if (itemCounter == 0)
        {

            InvokeRepeating("finishMission", 1, 0);
        }

    }

    void setSlider()
    {

        // The bar's width is this percent of the slider's width.
        float percent = Utils.getPercent(missionManager.missionLen, itemCounter);

        float sliderWidth = Utils.getSizeFromPercent(percent, slider.rectTransform.sizeDelta.x);
        baseImage.rectTransform.sizeDelta = new Vector2(sliderWidth, baseImage.rectTransform.sizeDelta.y);
    }

    public void resetSlider()
    {
        // Restores the count from the current selection and redraws the label and bar.
        itemCounter = missionManager.currentSelection.Count;
        label.text = itemCounter.ToString();

        setSlider();
    }

    void finishMission()
    {
        missionManager.finishMission();
    }



}
