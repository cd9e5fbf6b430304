/*
 * Animates the title screen: sky, clouds, title and car move between resting positions saved in
 * Awake and start positions derived from them. fadeInStartPage brings the scene in and, when it
 * finishes, starts a slow 20 to 30 second drift and zoom of the sky, bottom cloud and car.
 * openLevelPanel sends the elements out while the level panel is shown, and 0.6 s later
 * onLevelPanelComplete hands control to Main. The fading flag stops either transition from
 * starting while one is running, and killTweens clears leftover tweens before each transition.
 */
using UnityEngine;

public class StartPage : MonoBehaviour {
    public Main main;
    public CyraliaOverview cyraliaOverview;
    public StartPageTitle title;
    public LevelPanel levelPanel;
    public GameObject startButton;
    public GameObject sky;
    public GameObject bottomCloud;
    public GameObject topCloud;
    public GameObject car;
    public SpriteRenderer carSizer;
    public GameObject titleHolder;
    private Vector3 skyStartpos;
    private Vector3 skyPos;
    private Vector3 bottomCloudStartpos;
    private Vector3 bottomCloudPos;
    private Vector3 topCloudStartpos;
    private Vector3 topCloudPos;
    private Vector3 carStartpos;
    private Vector3 carPos;
    private Vector3 titleStartpos;
    private Vector3 titlePos;
    private Vector3 topGradientStartpos;
    private Vector3 bottomGradientStartpos;
    private float pickupScale;
    private bool isInit;
    private bool fading;

    private void Awake() {
        startButton.SetActive(false);

        skyPos = sky.transform.position;
        bottomCloudPos = bottomCloud.transform.position;
        topCloudPos = topCloud.transform.position;
        carPos = car.transform.position;
        titlePos = titleHolder.transform.position;

        // Start positions sit 38 units below the resting sky, bottom cloud and title, and 78 units
        // above the resting top cloud.
        skyStartpos = new Vector3(sky.transform.position.x, sky.transform.position.y - 38, sky.transform.position.z);
        bottomCloudStartpos = new Vector3(bottomCloud.transform.position.x, bottomCloud.transform.position.y - 38, bottomCloud.transform.position.z);
        topCloudStartpos = new Vector3(topCloud.transform.position.x, topCloud.transform.position.y + 78, topCloud.transform.position.z);

        // The car starts half a car width beyond half the screen width to the right, and half a
        // car height beyond half the screen height below; for example, a 20 by 12 screen and 4 by
        // 2 car bounds give (12, -7, z).
        float carStartPosX = (Utils.getScreenSize().x/2) + ((carSizer.bounds.size.x/2));
        float carStartPosY = (Utils.getScreenSize().y/2) + ((carSizer.bounds.size.y/2));
        carStartpos = new Vector3(carStartPosX, -carStartPosY, car.transform.position.z);

        titleStartpos = new Vector3(titleHolder.transform.position.x, titleHolder.transform.position.y - 38, titleHolder.transform.position.z);
        // isInit is still false here, so the top cloud is also sent to its start position and
        // cyraliaOverview is left alone.
        resetStartPage();

    }

    public void openLevelPanel() {
        if(!fading) {
            UI.hideMoreApps();
            fading = true;
            levelPanel.isFading = true;
            startButton.SetActive(false);
            killTweens();
            LeanTween.moveLocalY(sky, skyStartpos.y, 0.4f).setEase(LeanTweenType.easeOutQuad);
            // The top cloud moves to its resting y here, the reverse of the other elements, which
            // head back to their start positions.
            LeanTween.moveLocalY(topCloud, topCloudPos.y, 0.5f).setEase(LeanTweenType.easeOutSine).setDelay(0f);
            LeanTween.moveLocalY(bottomCloud, bottomCloudStartpos.y, 0.4f).setEase(LeanTweenType.easeInSine).setDelay(0f);
            LeanTween.moveLocalY(titleHolder.gameObject, titleStartpos.y, 0.2f).setEase(LeanTweenType.easeInQuart).setDelay(0f);
            // The car stops 3 units below its start y.
            LeanTween.moveLocalY(car.gameObject, carStartpos.y - 3, 0.2f).setEase(LeanTweenType.easeInQuart).setDelay(0f);

            levelPanel.showPanel(true);

            // Scheduled at 0.6 s, after the longest tween here, which takes 0.5 s.
            InvokeRepeating("onLevelPanelComplete", 0.6f, 0);
            SoundFX.playSound("gui_swoosh");
        }
    }

    public void onLevelPanelComplete() {
        fading = false;
        levelPanel.setMoveEnable(true);
        levelPanel.isFading = false;
        main.openLevelPanel();
        title.reset();
        cyraliaOverview.fadeIn();
    }

    /// <summary>
    /// Snaps every element to its start position without tweens; after the first call the top cloud
    /// keeps its place and the overview item is reset instead.
    /// </summary>
    public void resetStartPage() {
        car.transform.position = carStartpos;
        car.transform.localScale = new Vector3(1,1,1);
        car.transform.localRotation = Quaternion.Euler(0, 0, 0);

        titleHolder.transform.position = titleStartpos;
        sky.transform.position = skyStartpos;
        bottomCloud.transform.position = bottomCloudStartpos;
        if(!isInit) {
            topCloud.transform.position = topCloudStartpos;
        }

        if(isInit) {
            cyraliaOverview.resetItem();
        }

        title.reset();

        isInit = true;
    }

    public void fadeInStartPage() {
        if(!fading) {
            fading = true;
            levelPanel.setMoveEnable(false);

            // The title holder jumps straight to its resting position, while the other elements
            // tween.
            titleHolder.transform.localPosition = titlePos;

            title.moveIn();

            killTweens();

            LeanTween.moveLocalY(sky, skyPos.y, 0.3f).setEase(LeanTweenType.easeOutQuad);
            LeanTween.moveLocalY(bottomCloud, bottomCloudPos.y, 0.3f).setEase(LeanTweenType.easeOutQuad);
            LeanTween.moveLocalY(topCloud, topCloudStartpos.y, 0.3f).setEase(LeanTweenType.easeOutQuad);
            // The level panel is pushed to local y 40, then hidden and reset to the origin in
            // onStartPageComplete.
            LeanTween.moveLocalY(levelPanel.gameObject, 40, 0.3f).setEase(LeanTweenType.easeOutQuad);

            // Completion of the car's tween ends the fade and clears fading.
            LeanTween.moveLocal(car, new Vector3(9, -1f, 0), 0.3f).setEase(LeanTweenType.easeOutQuad).setOnComplete(onStartPageComplete);

            if(UI.instance.demoModeButton) {
                UI.instance.demoModeButton.fadeIn();
            }
            SoundFX.playSound("gui_swoosh");
            SoundFX.playSound("carIntro");
        }
    }

    private void killTweens() {
        LeanTween.cancel(levelPanel.gameObject);
        LeanTween.cancel(sky);
        LeanTween.cancel(topCloud);
        LeanTween.cancel(bottomCloud);
        LeanTween.cancel(titleHolder);
        LeanTween.cancel(car.gameObject);
    }

    public void onStartPageComplete() {
        fading = false;
        startButton.SetActive(true);
        levelPanel.hidePanel();
        levelPanel.transform.position = new Vector3(0, 0, 0);
        // Slow idle drift: over 20 s the sky sinks 8 units and the bottom cloud 10; over 30 s the
        // car grows 5 percent, moves 2 left and 2 up, and tilts 12 degrees.
        LeanTween.moveLocalY(sky, skyPos.y - 8, 20);
        LeanTween.moveLocalY(bottomCloud, bottomCloudPos.y - 10, 20);

        Vector3 upScale = new Vector3(1.05f, 1.05f, 1.05f);
        float carX = car.transform.localPosition.x - 2;
        float carY = car.transform.localPosition.y + 2;
        LeanTween.scale(car, upScale, 30).setEase(LeanTweenType.linear);
        LeanTween.moveLocal(car, new Vector3(carX, carY, 0),30).setEase(LeanTweenType.linear);
        LeanTween.rotateLocal(car, new Vector3(0, 0, 12), 30).setEase(LeanTweenType.linear);
    }

    public void hidePanel() {
        levelPanel.hidePanel();
        gameObject.SetActive(false);
    }

    public void showLevelPanel() {
        levelPanel.showPanel(false);
        gameObject.SetActive(true);
    }

    public void hideLevelPanelAssets(){
        topCloud.SetActive(false);
    }

    public void showLevelPanelAssets() {
        topCloud.SetActive(true);
    }

    public void hide() {
        gameObject.SetActive(false);
    }

    public void show() {
        gameObject.SetActive(true);
    }
}
