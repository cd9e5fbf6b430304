/*
 * Shows an airtime readout on a UI element. setTimer moves it to the given anchored position,
 * scales the panel to the camera view, and writes the time with one decimal into both labels. It
 * also awards one star each time the time reaches the next whole second. reset clears the text and
 * restarts the second count at 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class AirtimeCounter : MonoBehaviour
{
    public CanvasGroup canvasGroup;
    public Text plus01;
    public Text plus02;
    public Text label02;
    public Text label01;
    Vector3 defaultPosition;
    RectTransform rectTrans;
    Vector3 velocity = Vector3.zero;
    Vector3 defaultScale;
    public RectTransform panel;
    int currentSecond;
    bool isInit;

    void Awake()
    {
        defaultPosition = transform.position;
        rectTrans = transform.GetComponent<RectTransform>();
        defaultScale = transform.localScale;
        reset();
    }

    public void setTimer(Vector3 position, float time)
    {
        if (!isInit)
        {
            isInit = true;
        }

        setScale();
        rectTrans.anchoredPosition3D = position;
        plus01.text = "+";
        plus02.text = "+";
        label01.text = time.ToString("F1");
        label02.text = time.ToString("F1");
        // currentSecond starts at 1 and rises by one per star. A time of 1.0 gives a star and the
        // next one needs 2.0. A jump from 0.5 to 3.4 awards one star on this call, and the others
        // come on later calls.
        if (time >= currentSecond)
        {
            currentSecond++;
            StarCounter.countStars(1, false);
        }
    }

    public void reset()
    {
        transform.position = defaultPosition;
        currentSecond = 1;
        plus01.text = string.Empty;
        plus02.text = string.Empty;
        label01.text = string.Empty;
        label02.text = string.Empty;
        isInit = false;
    }

    void setScale()
    {
        // The panel scale follows the camera's frustum height, so a height of 875 gives a scale of
        // 0.5.
        float scale = Utils.getFrustrumSize(Camera.main).y/1750;
        panel.localScale = new Vector3(scale,scale,scale);
    }
}
