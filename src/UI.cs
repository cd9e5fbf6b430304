/*
 * Drives the game's screen flow as a scene singleton. setState is the entry point: it reactivates
 * this object, cancels the editor autosave chain, runs the matching setup method and only then
 * stores the new state. The setup methods toggle HUD objects, slide button panels in or out and
 * cross-fade the music loops when music is enabled. While a setup runs, the stored state still
 * holds the previous screen, which is how setEditorState knows it came from the gift screen.
 * setSceneOverview, toggleLoops and stepBack later branch on that stored state, and every static
 * member reads instance, so Awake must have run first.
 */
using UnityEngine;

public class UI : MonoBehaviour {

    public enum State { startpage, levelOverview, loadLevel, saveLevel, level, gift, editor, mission, iap};

    public static UI instance;
    

    public Camera overviewCamera;

    public Main main;
    public TouchManager touchManager;
    public Grid grid;
	public CarPointer carPointer;
	public TrashButton trashButton;
    public EditModeButton editButton;
    public EditorBackButton editorBackButton;
    public BottomTray bottomTray;

    public LevelPanel levelPanel;

    public EditorToolButtonPanel leftButtonPanel;
    public EditorToolButtonPanel rightButtonPanel;
    public DriveButton leftDriveButton;
    public DriveButton rightDriveButton;

    public ItemOverviewPanel itemOverviewPanel;
    public ItemOverviewPanel carOverviewPanel;

    public CharacterOverviewPanel characterPanel;

    public AirtimeCounter airtimeCounter;

    public ItemPanel itemPanel;

    public GiftPanel giftPanel;

    public GameObject scene;

    public GameObject levelOverview;
    public GameObject level;
    public GameObject editor;
    public GameObject counter;
    public GameObject buttons;
    public GameObject homeButton;
    public GameObject loopSoundButton;
    public GameObject moreApps;
    public GameObject leftPreventTouchButton;

    public Loop gameLoop;
    public Loop buildLoop;
    public Loop atmo;

    public MoreAppsButton moreAppsButton;

    public GameObject iapHolder;
    public BundlePreviewPanel bundlePreviewPanel;

    public IAPTeaser iapTeaser;
    public OpenIPAButton openIPAButton;
    public ToggleDemoModeButton demoModeButton;

    /// <summary>
    /// This is static and written at the end of setState. The level case also writes it before
    /// setLevelState runs.
    /// </summary>
    public static State state;

    void Awake() {
        instance = this;
    }

    public static void setState(State newState) {
        // This object is reactivated first because several setup methods leave it inactive. Each
        // setup then decides whether it stays on.
        instance.gameObject.SetActive(true);
        // This cancels every LeanTween call on this object, which ends the autosave chain. Only
        // setEditorState starts the chain again, so autosave runs only while the editor is the
        // current screen.
        instance.stopAutoSave();
        switch (newState) {
            case State.startpage:
                instance.setStartpageState();
                break;
            case State.levelOverview:
                instance.setLevelOverviewState();
                break;
            case State.loadLevel:
                instance.setLoadLevelState();
                break;
            case State.saveLevel:
                instance.setSaveLevelState();
                break;
            case State.level:
				state = newState;
                instance.setLevelState();
                break;
            case State.editor:
                instance.setEditorState();
                break;
            case State.gift:
                instance.setGiftState();
                break;
            case State.iap:
                instance.setIAPState();
                break;
        }
        state = newState;
    }

    /// <summary>
    /// The whole UI is hidden, and the bundle preview is turned off while the bundle is locked.
    /// With music loops on the game loop fades in, otherwise the ambient loop does.
    /// </summary>
    void setStartpageState() {
        hideUI();
        if(!BundleSettings.unlocked) {
            instance.bundlePreviewPanel.gameObject.SetActive(false);
        }
        if (GlobalSettings.data.musicLoops) {
            gameLoop.fadeIn();
        } else {
            atmo.fadeIn();
        }
    }

    /// <summary>
    /// The level overview, home button and trash button are shown, while the play HUD, editor and
    /// scene are hidden. The demo toggle (if assigned), the airtime counter and the purchase button
    /// for a locked bundle are reset.
    /// </summary>
    void setLevelOverviewState() {
        levelOverview.SetActive(true);
        level.SetActive(false);
        editor.SetActive(false);
        counter.SetActive(false);
        homeButton.SetActive(true);
        buttons.SetActive(false);
		trashButton.activate ();
        scene.SetActive(false);
        editorBackButton.setToTop();
        showUI();
        levelPanel.setClickenable(true);
        if (demoModeButton) {
            demoModeButton.reset();
        }
        showIPAButton();
        airtimeCounter.reset();
    }

    /// <summary>
    /// This opens the bundle preview and resets the purchase and more-apps buttons before hiding
    /// the rest of the UI.
    /// </summary>
    void setIAPState() { 
        instance.bundlePreviewPanel.gameObject.SetActive(true);
        instance.openIPAButton.reset();
        hideMoreApps();
        hideUI();
    }

    void setLoadLevelState() {
        hideUI();
        if (!BundleSettings.unlocked) {
            instance.openIPAButton.reset();
        }
    }

    /// <summary>
    /// Unlike most screens, this neither hides nor shows this object, so it stays active from
    /// setState. The HUD, editor and home button are turned off and vehicle sounds stop.
    /// </summary>
    void setSaveLevelState() {
        buttons.SetActive(false);
        level.SetActive(false);
        homeButton.SetActive(false);
        counter.SetActive(false);
        editor.SetActive(false);
        if (GlobalSettings.data.musicLoops) {
            instance.gameLoop.fadeIn();
            instance.buildLoop.fadeOut();
        }
        Vehicles.stopAllSounds();
    }

    /// <summary>
    /// In play mode the drive and edit buttons slide in while the editor panels and bottom tray
    /// slide out. The HUD turns on, and with music on the game loop drops to soft volume while the
    /// build loop fades out.
    /// </summary>
    public void setLevelState() {
        Main.cameraController.setLevelState();
        touchManager.toggleToolPanel(false);
        levelOverview.SetActive(false);
        leftButtonPanel.moveOut();
        rightButtonPanel.moveOut();
        leftDriveButton.moveIn();
        rightDriveButton.moveIn();
        bottomTray.moveOut();
        editButton.moveIn();
        counter.SetActive(true);
        homeButton.SetActive(true);
        leftPreventTouchButton.SetActive(true);
        level.SetActive(true);
		trashButton.deactivate ();
        buttons.SetActive(true);
        editButton.showButton();
        if (GlobalSettings.data.musicLoops) {
            instance.gameLoop.fadeToSoftVolume();
            instance.buildLoop.fadeOut();
        }

        showUI();
    }

    /// <summary>
    /// In editor mode the 10 second autosave chain starts, the item buttons are refreshed and the
    /// drive controls are swapped for tool panels.
    /// </summary>
    public void setEditorState() {
        Main.cameraController.setEditorState();
        startAutoSave();
        touchManager.toggleToolPanel(true);
        setButtonStates();
        counter.SetActive(false);
        homeButton.SetActive(false);
        leftPreventTouchButton.SetActive(false);
        editorBackButton.moveIn();
        leftDriveButton.moveOut();
        rightDriveButton.moveOut();
        editButton.moveOut();
        leftButtonPanel.moveIn();
        rightButtonPanel.moveIn();
        // Coming back from the gift screen, only the gift panel slides away. Otherwise the editor
        // panels are reset to the bottom tray.
        if(state==State.gift) {
            giftPanel.moveOut();
        } else {
            EditorPanelManager.setState(EditorPanelManager.State.bottomTray);
        }
        editor.SetActive(true);
        if (GlobalSettings.data.musicLoops) {
            instance.gameLoop.fadeOut();
            instance.buildLoop.fadeIn(); 
        }
    }

    /// <summary>
    /// The tool panel opens and the play controls slide out, then this UI object is turned off
    /// while the gift panel slides in.
    /// </summary>
    public void setGiftState() {
        touchManager.toggleToolPanel(true);
        editButton.moveOut();
        counter.SetActive(false);
        leftDriveButton.moveOut();
        rightDriveButton.moveOut();
        instance.gameObject.SetActive(false);
        giftPanel.moveIn();
        if (GlobalSettings.data.musicLoops) {
            instance.gameLoop.fadeOut();
        }
    }

    void startAutoSave(){
        LeanTween.delayedCall(gameObject, 10f, autoSave);
    }

    /// <summary>
    /// This saves level data and reschedules itself. Entering the editor at t=0 gives saves at 10,
    /// 20 and 30 seconds until setState cancels the chain.
    /// </summary>
    void autoSave()
    {
        Main.saveOnlyLevelData();
        LeanTween.delayedCall(gameObject, 10f, autoSave);
    }

    void stopAutoSave()
    {
        LeanTween.cancel(gameObject);
    }
    
    public static void unlockFullversion() {
        Destroy(instance.iapHolder);
    }
    
    /// <summary>
    /// While the bundle is locked, the preview panel and purchase button are prepared. Once it is
    /// unlocked, the purchase holder and teaser are destroyed instead.
    /// </summary>
    public static void initIAP() {
        if(!BundleSettings.unlocked) {
            instance.bundlePreviewPanel.setPanel();
            instance.openIPAButton.setButton();
        }
        else {
            Destroy(instance.iapHolder);
            Destroy(instance.iapTeaser.gameObject);
        }
    }

    public static void openIAPTeaser() {
        instance.iapTeaser.open();
    }

    public static void closeIAPTeaser() {
        instance.iapTeaser.close();
    }

    public static void hideMoreApps() {
        instance.moreAppsButton.reset();
    }

    public static void showMoreApps() {
        instance.moreApps.SetActive(true);
        instance.moreAppsButton.fadeIn();
        showIPAButton();
    }

    public static void showIPAButton() {
        if (!BundleSettings.unlocked) {
            instance.openIPAButton.fadeIn();
        }
    }

    /// <summary>
    /// This records the gift as used, then refreshes the three item button panels.
    /// </summary>
    public static void setItemAsUsed(string itemName) {
        ScoreData.setGiftUsed(itemName);
        instance.setButtonStates();
    }

    public void setButtonStates() {
        itemOverviewPanel.setButtons();
        carOverviewPanel.setButtons();
        itemPanel.setButtons();
    }

    public void hideUI() {
        gameObject.SetActive(false);
    }

    public void showUI() {
        gameObject.SetActive(true);
    }

    public static void showCharacterPanel() {
        instance.characterPanel.showPanel();
    }

    public static void moveInCharacterPanels() {
        instance.characterPanel.moveIn();
    }

    public static void moveOutCharacterPanels() {
        instance.characterPanel.moveOut();
    }

    /// <summary>
    /// Switching to the overview camera scales stars to 5, turns touch off and shows the car
    /// pointer. In play mode it also pauses the active vehicle's physics and hides the HUD;
    /// otherwise it stops camera dragging and hides the editor. Passing false reverses each step
    /// with stars back at 1, so calls should come in pairs within one state.
    /// </summary>
    public static void setSceneOverview(bool enable) {
        if (enable) {
            instance.grid.scaleStars(5);
            TouchManager.touchEnable = false;
            instance.overviewCamera.enabled = true;
            instance.carPointer.setActive(true);
            if(state==State.level) { 
                // Play mode needs an active vehicle here.
                Main.touchManager.activeVehicle.deactivatePhysics(Main.touchManager.activeVehicle.transform);
                instance.level.SetActive(false);
                instance.counter.SetActive(false);
            }
            else { 
                CameraDrag.setEnable(false);
                instance.editor.SetActive(false);
            }
        }
        else {
            instance.grid.scaleStars(1);
            TouchManager.touchEnable = true;
            instance.overviewCamera.enabled = false;
            instance.carPointer.setActive(false);
            if (state == State.level) { 
                Main.touchManager.activeVehicle.activatePhysics(Main.touchManager.activeVehicle.transform);
                instance.level.SetActive(true);
                instance.counter.SetActive(true);
            }
            else { 
                CameraDrag.setEnable(true);
                instance.editor.SetActive(true);
            }
        }
    }

    /// <summary>
    /// This re-applies music from the setting and the current screen. The editor gets the build
    /// loop, play mode the soft game loop and any other screen the full game loop, and the ambient
    /// loop fades out each time. With music off, both loops fade out and the ambient loop fades in.
    /// </summary>
    public static void toggleLoops() {
        if (GlobalSettings.data.musicLoops) {
            if (state == State.editor) {
                instance.buildLoop.fadeIn();
                instance.atmo.fadeOut();
            }
            else if (state == State.level) {
                instance.gameLoop.fadeToSoftVolume();
            }
            else { 
                instance.gameLoop.fadeIn();
            }
            instance.atmo.fadeOut();
        }
        else {
            instance.gameLoop.fadeOut();
            instance.buildLoop.fadeOut();
            instance.atmo.fadeIn();
        }
    }

    /// <summary>
    /// This handles a back press for the current screen. The checks are separate ifs that compare
    /// the same static state. Screens without a branch here, such as gift or the purchase screen,
    /// ignore back.
    /// </summary>
    public static void stepBack() {

        if (state == UI.State.startpage)
        {
            // Application.Quit has no effect inside the Unity editor.
            Application.Quit();
        }
        if (state == UI.State.levelOverview) {
            // While level deletion is enabled, back leaves delete mode instead of navigating away.
            if (!LevelPanel.enableDeleteLevel) {
                instance.main.setBackButtonEvent();
            }
            else {
                Main.levelPanel.setEnableDeleteLevel(false);
            }
            
        }
        if (state == UI.State.level)
        {
            instance.main.setBackButtonEvent();
        }
        if (state == UI.State.editor) {
            // An open purchase teaser takes priority: back closes it before any editor panel
            // handling. Once the full version is unlocked, initIAP has destroyed it.
            if (!instance.iapTeaser || !instance.iapTeaser.gameObject.activeSelf) {
                if (EditorPanelManager.state == EditorPanelManager.State.bottomTray) {
                    instance.editorBackButton.onCLick();
                }
                else if (EditorPanelManager.state == EditorPanelManager.State.carOverview) { 
                    EditorPanelManager.setState(EditorPanelManager.State.closeOverview);
                }
                else if (EditorPanelManager.state == EditorPanelManager.State.itemOverview) {
                    EditorPanelManager.setState(EditorPanelManager.State.closeOverview);
                }
            }
            else {
                instance.iapTeaser.close();
            }
        }
    }
}
