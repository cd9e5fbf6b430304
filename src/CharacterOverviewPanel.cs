/*
 * Shows a panel of character buttons, marking the one whose characterName matches the grid's
 * current driver. The panel slides between its starting y and a bottom y equal to the negated y of
 * the top rect; the starting y is recorded in Awake before setToBottomPosition may move the panel
 * down. showPanel snaps the panel into place, moveIn and moveOut tween it, and moveOut deactivates
 * the object when it finishes. Choosing a character is passed on to the grid's toggleDriver.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterOverviewPanel : MonoBehaviour {
    public RectTransform top;
    public RectTransform rectTrans;
    private float defaultPos;
    public CharacterButton activeButton;
    public List<CharacterButton> buttons;

    private float bottomPos;

    private void Awake() {
        defaultPos = rectTrans.anchoredPosition.y;
        // For example, if top sits at y 250, the hidden position is -250.
        bottomPos = -top.anchoredPosition.y;
        setToBottomPosition();
    }

    /// <summary>
    /// If several buttons match, the last one ends up active; if none match, the previous marking
    /// stays.
    /// </summary>
    private void setActiveCharacter() {
        foreach(CharacterButton button in buttons) {
            if(button.characterName == Main.grid.gridData.driver) {
                setActiveButton(button);
            }
        }
    }

    public void showPanel() {
        setActiveCharacter();
        gameObject.SetActive(true);
        rectTrans.anchoredPosition = new Vector3(rectTrans.anchoredPosition.x, defaultPos);
    }

    public void moveIn() {
        setActiveCharacter();

        gameObject.SetActive(true);
        LeanTween.value(gameObject, rectTrans.anchoredPosition.y, defaultPos, 0.35f)
            .setEase(LeanTweenType.easeOutCubic)
            .setOnUpdate(move);
    }

    public void moveOut() {
        LeanTween.value(gameObject, rectTrans.anchoredPosition.y, bottomPos, 0.25f)
            .setEase(LeanTweenType.easeOutCubic)
            .setOnUpdate(move)
            .setOnComplete(() => {
                gameObject.SetActive(false);
            });
    }

    private void move(float yPos) {
        rectTrans.anchoredPosition = new Vector3(rectTrans.anchoredPosition.x, yPos);
    }

    private void setToBottomPosition() {
        // The panel starts hidden at the bottom only when the editor was last in bottomTray state.
        if(EditorPanelManager.lastState == EditorPanelManager.State.bottomTray) {
            rectTrans.anchoredPosition = new Vector2(rectTrans.anchoredPosition.x, bottomPos);
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Clears every listed button before marking the given one, so only that one is left marked
    /// among the list.
    /// </summary>
    public void setActiveButton(CharacterButton button) {
        foreach(CharacterButton newButton in buttons) {
            newButton.setInactive();
        }
        activeButton = button;
        activeButton.setActive();
    }

    public void selectCharacter(string charName) {
        Main.grid.toggleDriver(charName);
    }
}
