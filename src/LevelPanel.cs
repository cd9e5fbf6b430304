/*
 * Lays out level buttons as pages of three columns by two rows on a scrolling content panel, lets
 * the player drag or swipe between pages, and runs the loading sequence when a button is chosen.
 * setPositions computes slot positions, initButtons creates the buttons, and onRenderPanel
 * rebuilds page dots, arrows and the scroll limit; deleteLevel and addNewLevel recompute slots and
 * move buttons into them. Input flows from Update through setStartPosition, movePanel and
 * stopMove, which share mousePos, offsetX, startXPos, isMoving and endPos. loadLevel, setPercent
 * and startZoomButton hold the progress bar behind a timed fake value before zooming the chosen
 * button into the scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class LevelPanel : MonoBehaviour
{
    public static LevelButton activeLevelButton;
    public static bool clickEnable = true;
    /// <summary>
    /// In this class it changes only in setEnableDeleteLevel, which also switches the delete state
    /// of every button.
    /// </summary>
    public static bool enableDeleteLevel = false;

    public Main main;
    public Grid grid;
    public LevelManager levelManager;
    public StartPage startPage;
    public NaviDots naviDots;
    public Transform contentPanel;
    public CyraliaOverview cyraliaOverview;
    [HideInInspector] public List<Transform> buttons = new List<Transform>();
    public TrashButton trashButton;

    private int firstFingerID = -1;
    private LevelButton currentLevelButton;
    private string currentLevelName;
    private float lastSwipePos;
    private float startTime;
    private float endPos;
    private float maxX;
    private float offsetX;
    private float startXPos;
    private float buttonXPos;
    /// <summary>
    /// World-unit spacing: a row holds three slots 10.5 apart, and the two rows of a page sit at y
    /// = 5.2 and y = -5.2.
    /// </summary>
    private float xDistance = 10.5f;
    private float yDistance = 5.2f;
    private int swipeDirection;
    private int lastSwipeDirection;
    private int pageCount;
    private int hCount;
    private int tempButtonCount;
    private Vector3 mousePos;
    private Vector3 lastMousePos;
    private Vector3 lastContentPos = new Vector3(0, 0, 0);
    [HideInInspector] public bool isFading;
    public bool isMoving;
    private bool moveEnable;
    public bool isFrozen;
    public bool loadNewLevel;
    public GameObject levelButtonInstance;
    Vector2 offset;
    List<Vector3> buttonPositions;
    List<LevelButton> levelButtons;
    LevelButton deletableButton;
    public int predefinedLevelCount;
    Vector2 startPos;

    float fakePercent;
    float currentPercent;
    bool fadeToEnd = false;
    bool isFakeLoading = false;
    public bool isExistingLevel = false;
    public LevelPanelArrow arrowLeft;
    public LevelPanelArrow arrowRight;

    public void init()
    {
        gameObject.SetActive(false);

        levelButtons = new List<LevelButton>();
        buttonPositions = new List<Vector3>();

        setPositions();

        tempButtonCount = buttonPositions.Count - 1;
        initButtons();
    }

    /// <summary>
    /// Builds levelList.Count + 1 slots; the extra one is for the new-level button. Slots fill rows
    /// of three, two rows per page, and every sixth slot starts a page shifted one screen width
    /// right. With screen width W, slots 0 to 2 get x = -10.5, 0, 10.5 at y = 5.2, slots 3 to 5 the
    /// same x at y = -5.2, and slot 6 gets x = W - 10.5 back at y = 5.2.
    /// </summary>
    void setPositions()
    {
        naviDots.resetDot();

        if(buttonPositions.Count > 0)
        {
            buttonPositions.Clear();
        }

        offset = new Vector2(xDistance, yDistance);

        hCount = 0;
        tempButtonCount = 0;
        buttonXPos = 0;

        for (int i = 0; i <= levelManager.levelList.Count; i++)
        {
            if (tempButtonCount >= 6)
            {
                pageCount++;
                tempButtonCount = 0;
                offset = new Vector2(offset.x - Utils.getScreenSize().x, yDistance);
            }
            Vector3 position = new Vector3(buttonXPos - offset.x, offset.y, 0);
            buttonPositions.Add(position);
            hCount++;
            tempButtonCount++;

            buttonXPos += xDistance;
            if (hCount >= 3)
            {
                hCount = 0;
                buttonXPos = 0;
                offset = new Vector2(offset.x, -yDistance);
            }
        }
    }

    /// <summary>
    /// Creates a single button per call for slot tempButtonCount, then counts down. Only a call
    /// made after the counter has dropped below zero renders the panel. Slot k &gt; 0 gets
    /// levelList[Count - k], so slot 1 holds the last list entry and slot 0 the "newLevel" button.
    /// With two levels, slot 2 gets levelList[0], slot 1 gets levelList[1], slot 0 gets newLevel,
    /// and levelButtons ends with the new-level button.
    /// </summary>
    public void initButtons()
    {
        this.predefinedLevelCount = 1;

        if (tempButtonCount >= 0)
        {
            LevelButton button = addLevelButton();
            button.transform.position = buttonPositions[tempButtonCount];
            levelButtons.Add(button);
            string levelName = string.Empty;
            //New Level
            if (tempButtonCount > 0)
            {
                int id = levelManager.levelList.Count - tempButtonCount;
                levelName = levelManager.levelList[id];
            }
            else
            {
                levelName = "newLevel";
            }

            tempButtonCount--;
            button.initButton(levelName, this, true);
        }
        else
        {
            onRenderPanel();
            return;
        }
    }

    LevelButton addLevelButton()
    {
        GameObject levelButtonObject = Instantiate(levelButtonInstance);
        levelButtonObject.transform.SetParent(contentPanel);
        LevelButton levelButton = levelButtonObject.GetComponent<LevelButton>();
        return levelButton;
    }

    void removeLevelButton(LevelButton levelButton)
    {
        if(levelButtons.Contains(levelButton))
        {
            levelButtons.Remove(levelButton);
        }
    }

    public void updateCurrentLevelButton()
    {
        currentLevelButton.loadImage(true);
    }

    public void resetLevelPanel()
    {
        foreach(LevelButton button in levelButtons)
        {
            button.resetButton();
        }

        setMoveEnable(true);

        if(levelManager.levelList.Count > 5)
        {
            naviDots.gameObject.SetActive(true);
        }

        startPage.showLevelPanelAssets();
    }

    /// <summary>
    /// The level leaves delete mode, the manager list and levelButtons before setPositions runs, so
    /// the slots are recomputed for the shorter list; the stored data is removed last.
    /// </summary>
    public void deleteLevel(string levelName)
    {
        setEnableDeleteLevel(false);
        trashButton.resetButton();
        levelManager.removeLevelFromList(levelName);
        deleteButtonFromList(levelName);
        //Change Button Positions
        setPositions();

        // With n levels left and the button removed, there are n + 1 slots and n + 1 buttons, and
        // button i goes to slot n - i. For n = 3, buttons 0 to 3 go to slots 3, 2, 1, 0, so the
        // new-level button stays in slot 0.
        int j = buttonPositions.Count - 1;
        for (int i = 0; i < levelButtons.Count; i++)
        {
            LevelButton button = levelButtons[i];

            Vector3 newPos = buttonPositions[j - i];
            if(i == levelButtons.Count - 1)
            {
                newPos = buttonPositions[0];
            }
            button.moveToNewPosition(newPos, i, true);
        }

        onRenderPanel();
        levelManager.deleteLevelData(levelName);
    }

    public void resetLevel(LevelButton levelButton, string levelName, string originLevelName)
    {
        levelManager.resetLevel(levelButton, levelName, originLevelName);
        trashButton.toggleButton();
    }

    /// <summary>
    /// pageCount is the button count divided by six, rounded up: 7 buttons give 1.17, integer part
    /// 1, remainder above zero, so 2 pages.
    /// </summary>
    public void onRenderPanel()
    {
        float pageItemCount = (float)levelButtons.Count / 6;
        pageCount = Mathf.Abs(levelButtons.Count / 6);
        float rest = pageItemCount - pageCount;
        if (rest > 0)
        {
            pageCount++;
        }

        int currentActiveNavi = naviDots.currentDotID;
        // If the current dot lies past the last page, for example after deleting the only level on
        // it, step back one page and animate left.
        if(pageCount - 1 < naviDots.currentDotID)
        {
            currentActiveNavi--;
            jumpToDirection("left");
        }

        // Dots are appended; each caller in this class runs setPositions first, which clears the
        // old ones through resetDot.
        for (int i = 0; i < pageCount; i++)
        {
            naviDots.addDot();
        }
        endPos = -(Utils.getScreenSize().x * currentActiveNavi);

        if (levelManager.levelList.Count <= 5)
        {
            naviDots.gameObject.SetActive(false);
        }
        else
        {
            naviDots.gameObject.SetActive(true);
            naviDots.setToCenter();
            naviDots.setDot(currentActiveNavi);
        }

        // Content x of the last page, the left limit for snapping; a single page gives 0.
        maxX = -(Utils.getScreenSize().x * (pageCount - 1));
        hideArrows();
        setArrows();
        toggleVisibility();
    }

    public void showPanel(bool fadeButtons)
    {
        hideArrows();
        gameObject.SetActive(true);

        setMoveEnable(true);
        setFrozen(false);

        if(fadeButtons)
        {
            contentPanel.position = new Vector3(0, 0, contentPanel.transform.position.z);

            naviDots.setDot(0);

            float fadeTimer = 2.0f;
            for (int i = 0; i < levelButtons.Count; i++)
            {
                // With n buttons, i > n - 7 picks the last six entries, which sit in slots 5 down
                // to 0, the first page. Their fade values rise 2, 3, ..., so the new-level button
                // in slot 0 gets the largest.
                if ((i > levelButtons.Count - 7))
                {
                    LevelButton button = levelButtons[i];
                    button.setFadeInPosition(fadeTimer);
                    fadeTimer += 1;
                }
            }
        }
        else
        {
            for (int i = 0; i < levelButtons.Count; i++)
            {
                LevelButton button = levelButtons[i];
                button.reset();
            }
        }

        toggleVisibility();

        InvokeRepeating("setArrows", 0.3f, 0);
    }

    public void hideArrows()
    {
        arrowLeft.hideItem();
        arrowRight.hideItem();
    }

    public void fadeOutArrows()
    {
        arrowLeft.fadeOutArrow();
        arrowRight.fadeOutArrow();
    }

    /// <summary>
    /// Arrows appear only with six or more levels, which means at least two pages. On the last page
    /// the right arrow is not hidden here; every caller in this class hides or fades both arrows
    /// before this runs.
    /// </summary>
    public void setArrows()
    {
        //Show Arrows
        if (levelManager.levelList.Count >= 6)
        {
            if (naviDots.currentDotID <= 0)
            {
                arrowLeft.hideItem();
                arrowRight.showItem();
            }
            else
            {
                arrowLeft.showItem();
                if(naviDots.currentDotID < naviDots.dots.Count - 1)
                {
                    arrowRight.showItem();
                }
            }
        }
    }

    public void setMoveEnable(bool enable)
    {
        moveEnable = enable;
    }

    public void hidePanel()
    {
        setMoveEnable(false);
        LeanTween.cancel(contentPanel.gameObject);
        gameObject.SetActive(false);
    }

    public void setDeletableButton(LevelButton levelButton)
    {
        if(deletableButton)
        {
            deletableButton.resetDeletable();
        }
        deletableButton = levelButton;
    }

    /// <summary>
    /// Scans from the end and stops at the first match, so at most one button with that name is
    /// removed and destroyed.
    /// </summary>
    void deleteButtonFromList(string levelName)
    {
        for(int i = levelButtons.Count - 1;i >= 0; i--)
        {
            LevelButton button = levelButtons[i];
            if(button.levelName == levelName){
                levelButtons.Remove(button);
                button.deleteItem();
                return;
            }
        }
    }

    public void setFrozen(bool frozen)
    {
        isFrozen = frozen;
    }

    // Update is called once per frame
    void Update()
    {
        if(moveEnable && !isFrozen)
        {
            if (Application.isEditor)
            {
                UpdateEditor();
            }
            else
            {
                UpdateMobile();
            }
        }
    }

    void UpdateEditor()
    {
        if (Input.GetMouseButtonDown(0))
        {
            isMoving = false;
            mousePos = main.mainCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -main.mainCamera.transform.position.z));
            lastSwipePos = mousePos.x;


            setStartPosition();
        }

        if (Input.GetMouseButton(0))
        {
            mousePos = main.mainCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -main.mainCamera.transform.position.z));
            movePanel();

            setSwipeDirection();

            //„Beam me  up“  synchronize here  the mousePos with lastMouse pos
            if (Time.frameCount % 8 == 0)
            {
                lastMousePos = mousePos;
            }
        }

        //MouseUp
        if (Input.GetMouseButtonUp(0))
        {
            stopMove();
        }
    }

    /// <summary>
    /// The fingerId of the first touch is latched while any touch exists and cleared only when none
    /// remain. Other fingers are ignored, and none can take over until every finger is lifted.
    /// Stationary counts like Moved, so the panel stays under a finger that has stopped.
    /// </summary>
    void UpdateMobile()
    {
        //touch
        foreach (Touch touch in Input.touches)
        {
            if (firstFingerID < 0) firstFingerID = Input.GetTouch(0).fingerId;
            if (touch.fingerId == firstFingerID)
            {
                //TouchDown
                if (touch.phase == TouchPhase.Began)
                {
                    isMoving = false;

                    mousePos = main.mainCamera.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, -main.mainCamera.transform.position.z));
                    lastSwipePos = mousePos.x;
                    setStartPosition();
                }

                //TouchMove
                if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
                {
                    mousePos = main.mainCamera.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, -main.mainCamera.transform.position.z));
                    movePanel();

                    setSwipeDirection();

                    //„Beam me  up“  synchronize here  the mousePos with lastMouse pos
                    if (Time.frameCount % 8 == 0)
                    {
                        lastMousePos = mousePos;
                    }

                }

                //TouchUp
                if (touch.phase == TouchPhase.Ended)
                {
                    stopMove();
                }
            }
        }

        if (Input.touchCount <= 0)
        {
            firstFingerID = -1;
        }
    }

    public void setClickenable(bool enable)
    {
        clickEnable = enable;
    }

    public void setEnableDeleteLevel(bool deleteEnable)
    {
        enableDeleteLevel = deleteEnable;
        if(deleteEnable)
        {
            for (int i = 0; i < levelButtons.Count; i++)
            {
                LevelButton button = levelButtons[i];
                button.setEnableDelete(true);
            }
        }
        else
        {
            deletableButton = null;
            for (int i = 0; i < levelButtons.Count; i++)
            {
                LevelButton button = levelButtons[i];
                button.setEnableDelete(false);
            }
        }
    }

    /// <summary>
    /// Cancelling the tween lets a press catch a panel that is still snapping and drag it from
    /// where it is. offsetX keeps the grab point: with the panel at x = -20 and the press at x = 3,
    /// offsetX is 23 and movePanel places the panel at mousePos.x - 23. startTime lets
    /// setEndPosition tell a swipe from a drag.
    /// </summary>
    void setStartPosition()
    {
        LeanTween.cancel(contentPanel.gameObject);
        setClickenable(true);
        startXPos = contentPanel.transform.position.x;
        offsetX = mousePos.x - contentPanel.transform.position.x;
        lastMousePos = mousePos;
        startTime = Time.time;

        startPos = new Vector2(mousePos.x, mousePos.y);
        // cyraliaOverview.onTouch is skipped while fading; stopMove applies the same guard to
        // onTouchEnd.
        if(!isFading)
        {
            cyraliaOverview.onTouch();
        }
    }

    /// <summary>
    /// Negative means the pointer moved right, toward earlier pages; positive means it moved left,
    /// toward later pages. A frame without movement keeps the previous direction.
    /// </summary>
    void setSwipeDirection()
    {
        if (mousePos.x > lastSwipePos)
        {
            swipeDirection = -1;
        }
        else if (mousePos.x < lastSwipePos)
        {
            swipeDirection = 1;
        }
        else if (mousePos.x == lastSwipePos)
        {
            swipeDirection = lastSwipeDirection;
        }

        lastSwipeDirection = swipeDirection;

        //synchronize mousepos vars
        lastSwipePos = mousePos.x;
    }

    /// <summary>
    /// Only buttons whose world x lies within 1.5 screen widths of 0 stay active. With a width of
    /// 20, a button at x = 25 is shown and one at x = 35 is hidden. Nothing changes while moving is
    /// disabled.
    /// </summary>
    void toggleVisibility()
    {
        if (moveEnable)
        {
            for (int i = 0; i < levelButtons.Count; i++)
            {
                LevelButton button = levelButtons[i];
                //Prerender
                if (Mathf.Abs(button.gameObject.transform.position.x) < Utils.getScreenSize().x * 1.5f)
                {
                    button.gameObject.SetActive(true);
                }
                else
                {
                    button.gameObject.SetActive(false);
                }
            }
        }

    }

    /// <summary>
    /// The panel follows only after the pointer has taken it more than 0.5 units from its start x;
    /// until then the press still counts as a click. Once isMoving is set it stays set until
    /// stopMove or the next press. With start x 0 and offsetX 2, a pointer at 2.4 gives 0.4 and
    /// nothing moves, while 2.6 gives 0.6 and dragging begins.
    /// </summary>
    public void movePanel()    
    {
        if (moveEnable)
        {
            float position = mousePos.x - offsetX;
            if (Mathf.Abs(startXPos - position) > 0.5f)
            {
                isMoving = true;

                fadeOutArrows();

                setClickenable(false);

                if (activeLevelButton)
                {
                    activeLevelButton.reset();
                    activeLevelButton = null;
                }
            }
            else
            {
                if (!clickEnable)
                {
                    setClickenable(true);
                }
            }

            if (isMoving)
            {
                contentPanel.position = new Vector3(position, contentPanel.position.y, contentPanel.position.z);
            }

            toggleVisibility();
        }
    }

    /// <summary>
    /// position is the page index as a fraction: with width 20 and content x = -25 it is 1.25, so i
    /// = 1 and rest = 0.25. A press shorter than 0.5 s goes to page i + 1 when swipeDirection is
    /// positive, otherwise to page i, so a quick leftward swipe here ends at -40. A slower drag
    /// changes endPos only if it passed the halfway mark in its direction; otherwise endPos keeps
    /// the previous page and the panel springs back. The result is clamped between maxX and 0.
    /// </summary>
    public void setEndPosition()    
    {
        float position = Mathf.Abs(contentPanel.position.x / Utils.getScreenSize().x);
        int i = (int)position;
        float rest = position - i;
        int currentPage = 0;
        if (Time.time - startTime < 0.5)
        {
            if (swipeDirection > 0)
            {
                endPos = -(Utils.getScreenSize().x * (i + 1));
                currentPage = i + 1;
            }
            else
            {
                endPos = -(Utils.getScreenSize().x * i);
                currentPage = i;
            }
        }
        else
        {
            if (contentPanel.position.x < startXPos)
            {
                if (rest >= 0.5f)
                {
                    endPos = -(Utils.getScreenSize().x * (i + 1));
                }
            }
            else
            {
                if (rest <= 0.5f)
                {
                    endPos = -(Utils.getScreenSize().x * i);
                }
            }
        }

        if (contentPanel.transform.position.x > 0)
        {
            endPos = 0;
        }
        if (endPos < maxX)
        {
            endPos = maxX;
        }
    }

    /// <summary>
    /// A press that never became a drag skips the snap. The dot index is the rounded page of
    /// endPos: -40 with width 20 gives dot 2. The snap takes 0.8 s, and the arrows return after 0.3
    /// s.
    /// </summary>
    public void stopMove()
    {
        if(!isFading && isMoving)
        {
            cyraliaOverview.onTouchEnd();
        }

        if (isMoving && moveEnable)
        {
            setMoveEnable(true);
            isMoving = false;
            setEndPosition();
            naviDots.setDot((int)Mathf.Round(Mathf.Abs(endPos / Utils.getScreenSize().x)));
            LeanTween.moveLocalX(contentPanel.gameObject, endPos, 0.8f).setEase(LeanTweenType.easeOutExpo);
            lastContentPos = new Vector3(endPos, contentPanel.transform.position.y, contentPanel.transform.position.z);
            InvokeRepeating("setArrows", 0.3f, 0);
            InvokeRepeating("resetMoveEnable", 0.5f, 0);
            setClickenable(true);

            SoundFX.playSound("gui_swoosh");
        }
    }

    /// <summary>
    /// Moves exactly one screen width from the current content x: "right" shifts the content left
    /// toward the next page, and any other string shifts it right. Input stays off until
    /// resetMoveEnable runs after 0.8 s, the length of the tween.
    /// </summary>
    public void jumpToDirection(string direction)
    {
        hideArrows();
        setMoveEnable(false);

        if (direction == "right")
        {
            endPos = contentPanel.transform.position.x - Utils.getScreenSize().x;
        }
        else
        {
            endPos = contentPanel.transform.position.x + Utils.getScreenSize().x;
        }

        naviDots.setDot((int)Mathf.Round(Mathf.Abs(endPos / Utils.getScreenSize().x)));
        LeanTween.moveLocalX(contentPanel.gameObject, endPos, 0.8f).setEase(LeanTweenType.easeOutExpo);
        lastContentPos = new Vector3(endPos, contentPanel.transform.position.y, contentPanel.transform.position.z);
        InvokeRepeating("setArrows", 0.5f, 0);
        InvokeRepeating("resetMoveEnable", 0.8f, 0);

        SoundFX.playSound("gui_swoosh");
    }

    public void resetMoveEnable()
    {
        setMoveEnable(true);
    }

    /// <summary>
    /// Slots are recomputed from levelManager.levelList. Existing button i moves to slot (last slot
    /// index) - i, and the new-level button, last in levelButtons, moves to slot 0. The new button
    /// is inserted just before the new-level button and placed at slot 1, the slot initButtons
    /// gives to the last list entry.
    /// </summary>
    public void addNewLevel(string newLevelName, string imageName)
    {
        setPositions();
        int j = buttonPositions.Count - 1;

        for (int i = 0; i < levelButtons.Count; i++)
        {
            LevelButton button = levelButtons[i];
            Vector3 newPos = buttonPositions[j - i];
            if(i == levelButtons.Count - 1)
            {
                newPos = buttonPositions[0];
            }

            button.moveToNewPosition(newPos, 0, false);
        }

        LevelButton newLevelButton = addLevelButton();
        levelButtons.Insert(levelButtons.Count - 1, newLevelButton);
        newLevelButton.transform.position = buttonPositions[1];
        newLevelButton.initButton(newLevelName, this, false);
        newLevelButton.loadDefaultImage(newLevelName, imageName);

        onRenderPanel();

        loadLevel(newLevelName, newLevelButton);
    }

    public void loadLevel(string levelName, LevelButton levelButton)
    {
        hideArrows();
        setClickenable(false);
        setMoveEnable(false);
        currentLevelButton = levelButton;
        currentLevelName = levelName;

        if (levelName == "newLevel")
        {
            levelManager.creatNewLevel();
        }
        else
        {
            loadNewLevel = true;
            // Picking the level that is already current, on a button that is not recessed, skips
            // the real load; onPositionComplete then runs a short fake progress run instead.
            if (currentLevelName == levelManager.currentLevelName && !levelButton.recessed)
            {
                loadNewLevel = false;
            }


            if (enableDeleteLevel)
            {
                setEnableDeleteLevel(false);
            }

            for (int i = levelButtons.Count - 1; i >= 0; i--)
            {
                LevelButton button = levelButtons[i];
                if (button != levelButton)
                {
                    button.gameObject.SetActive(false);
                }
            }

            naviDots.gameObject.SetActive(false);
            startPage.hideLevelPanelAssets();

            UI.setState(UI.State.loadLevel);
            levelButton.resetProgressBar();

            // 200 exceeds both limits in setPercent, so reports with isFakeLoading off are ignored
            // until fakeLoading(false) tweens this value up from 0.
            fakePercent = 200f;

            currentPercent = 0;
            fadeToEnd = false;
            isFakeLoading = false;

            LeanTween.move(levelButton.gameObject, new Vector3(0, 0, 0), 0.3f).setEase(LeanTweenType.easeOutQuad).setOnComplete(onPositionComplete);

            SoundFX.playSound("gui_swoosh");
        }
    }

    /// <summary>
    /// The setPercent(0) here is ignored while fakePercent is still 200. For a real load, a 1 s
    /// fake tween from 0 to 100 starts before levelManager.loadLevel and caps the bar. For the
    /// already loaded level, a 0.5 s tween drives the bar directly and then activates the grid
    /// scene.
    /// </summary>
    public void onPositionComplete()
    {
        setPercent(0);
        if(loadNewLevel)
        {
            fakeLoading(false);
            Main.levelManager.loadLevel(currentLevelName, loadNewLevel);
        }
        else
        {
            isFakeLoading = true;
            fakeLoading(true);
        }
    }


    public void fakeLoading(bool fake)
    {
        if(fake)
        {
            LeanTween.value(gameObject, getFakePercent, 0, 100, 0.5f).setOnComplete(onFakeLoadingComplete);
        }
        else
        {
            LeanTween.value(gameObject, setFakePercent, 0, 100, 1).setOnComplete(onSetFakeLoadingComplete);
        }
    }

    public void setFakePercent(float value)
    {
        fakePercent = value;
        if(fadeToEnd)
        {
            setPercent(value);
        }
    }

    /// <summary>
    /// Zooms only if a report of 100 has already arrived. Setting 101 marks the fake run as done
    /// while setPercent still accepts 100, because 101 is below 150. Otherwise nothing happens
    /// here.
    /// </summary>
    public void onSetFakeLoadingComplete()
    {
        if(currentPercent >= 100)
        {
            fakePercent = 101f;
            currentLevelButton.setPreloader(100);
            startZoomButton();
        }
    }

    public void getFakePercent(float value)
    {
        setPercent(value);
    }

    public void onFakeLoadingComplete()
    {
        grid.activateScene();
    }

    /// <summary>
    /// During a real load the bar shows the smaller of the reported and fake values, so it cannot
    /// run ahead of the fake tween: a report of 80 with a fake value of 40 shows 40. Once the fake
    /// value reaches 100, any report up to 100 is shown as it is, and at 200 nothing is shown. In
    /// fake mode each value goes straight to the bar.
    /// </summary>
    public void setPercent(float percent)
    {
        if(!isFakeLoading)
        {
            if(fakePercent < 100 || (percent <= 100 && fakePercent < 150))
            {
                currentPercent = percent;
                float value = percent;
                if(fakePercent < percent)
                {
                    value = fakePercent;
                }
                currentLevelButton.setPreloader(value);
            }
        }
        else
        {
            currentLevelButton.setPreloader(percent);
        }
    }

    /// <summary>
    /// Below 100, fadeToEnd lets the fake tween carry the bar to 100, and onSetFakeLoadingComplete
    /// then calls back here with fakePercent at 101. Otherwise the bar is set to 100, Main.scene is
    /// activated, and the zoom starts 0.5 s later.
    /// </summary>
    public void startZoomButton()
    {
        //Level loaded?
        if (fakePercent < 100f)
        {
            //End slow downloading
            fadeToEnd = true;
        }
        else
        {
            setPercent(100f);
            Main.scene.SetActive(true);
            InvokeRepeating("zoomButton", 0.5f, 0);
        }
    }

    /// <summary>
    /// The progress bar and border are hidden, then the button scales to 5x in 0.1 s;
    /// onZoomComplete hides the start page and activates the main scene.
    /// </summary>
    public void zoomButton()
    {
        currentLevelButton.Progressbar.SetActive(false);
        currentLevelButton.border.SetActive(false);
        Vector3 zoomTo = new Vector3(5f, 5f, 1f);
        LeanTween.scale(currentLevelButton.gameObject, zoomTo, 0.1f).setOnComplete(onZoomComplete);

        SoundFX.playSound("gui_swoosh");
    }

    public void onZoomComplete()
    {        
        startPage.hidePanel();
        main.activateScene();
    }

}
