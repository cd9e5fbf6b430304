/*
 * Handles press, exit and release on an editor toolbar button that toggles either a tool (erase,
 * drag) or an overview (items, cars). A press flips the active flag and turns global touch off.
 * Releasing over the button then selects or deselects the tool, or opens or closes the overview
 * through EditorPanelManager, and gives touch back. activateButton and deactivate let other code
 * set the button's look from outside, swapping the open and close icons on overview buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class EditorToggleButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler {
    public ItemOverviewPanel itemOverviewPanel;
    public ToolPanel toolpanel;
    public GameObject icon;
    public GameObject close;
    public GameObject open;
    public Image highlight;
    /// <summary>
    /// active is the toggled state during a press; selected is what the last completed release
    /// committed, so a cancelled press can restore it.
    /// </summary>
    private bool active;
    private bool selected;
    /// <summary>
    /// This button's own press flag, separate from TouchManager.mouseIsDown, which gates whether
    /// presses and releases are handled at all.
    /// </summary>
    private bool mouseIsDown;
    private bool exitButton;

    public enum State {
        erase,
        drag,
        itemOverview,
        carOverview,
    }

    public State state;

    public void OnPointerDown(PointerEventData eventData) {
        // Ignored while TouchManager.mouseIsDown is set; an accepted press pops the highlight
        // slightly larger and shrinks the icon as feedback.
        if(!TouchManager.mouseIsDown) {
            SoundFX.playSound("toolPanelItemSelect");
            LeanTween.scale(highlight.gameObject, new Vector3(1.08f, 1.08f, 1), 0.05f).setEase(LeanTweenType.easeOutCirc);
            LeanTween.scale(icon, new Vector3(0.7f, 0.7f, 0.7f), 0.05f).setEase(LeanTweenType.easeOutCirc);

            // Flipping here means a press on an active button marks it inactive in advance; the
            // release reads this flag to choose between selecting and deselecting.
            if(!active) {
                active = true;
            }
            else {
                active = false;
            }

            mouseIsDown = true;
            exitButton = false;
            TouchManager.touchEnable = false;
        }
    }

    /// <summary>
    /// Leaving during a press cancels it: an unselected button drops its highlight, a selected
    /// one keeps it and stays active. exitButton makes the following release only give touch back.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData) {
        if(mouseIsDown) {
            if(!selected) {
                active = false;
                LeanTween.scale(highlight.gameObject, new Vector3(0, 0, 0), 0.15f).setEase(LeanTweenType.easeInBack);
            }
            else {
                active = true;
                LeanTween.scale(highlight.gameObject, new Vector3(1, 1, 1), 0.2f).setEase(LeanTweenType.easeOutCirc);
            }

            LeanTween.scale(icon, new Vector3(1, 1, 1), 0.15f).setEase(LeanTweenType.easeOutCirc);
            exitButton = true;
        }
    }

    public void OnPointerUp(PointerEventData eventData) {
        if(!TouchManager.mouseIsDown && !exitButton) {
            if(active) {
                LeanTween.scale(highlight.gameObject, new Vector3(1, 1, 1), 0.2f).setEase(LeanTweenType.easeOutCirc);
                // Picking a tool while an item or car overview is open also closes that overview.
                if(state == State.drag || state == State.erase) {
                    toolpanel.selectTool(this);
                    if(EditorPanelManager.state == EditorPanelManager.State.itemOverview ||
                    EditorPanelManager.state == EditorPanelManager.State.carOverview) {
                        EditorPanelManager.setState(EditorPanelManager.State.closeOverview);
                    }
                }
                else if(state == State.itemOverview) {
                    EditorPanelManager.setState(EditorPanelManager.State.itemOverview);
                }
                else if(state == State.carOverview) {
                    EditorPanelManager.setState(EditorPanelManager.State.carOverview);
                }
                // The pulse animation marks the committed selection that OnPointerExit falls back
                // to on later cancelled presses.
                selected = true;
                ButtonAnimations.stopButtonAnim(gameObject);
                ButtonAnimations.startButtonPuls(gameObject);
            }
            else { 
                // Deselecting turns all tools off through the tool panel, or closes the overview.
                LeanTween.scale(highlight.gameObject, new Vector3(0, 0, 0), 0.15f).setEase(LeanTweenType.easeInBack);
                if(state == State.drag || state == State.erase) {
                    toolpanel.deactivateTools();
                }
                else if(state == State.itemOverview || state == State.carOverview) {
                    EditorPanelManager.setState(EditorPanelManager.State.closeOverview);
                }
                selected = false;
                ButtonAnimations.stopButtonAnim(gameObject);
            }

            LeanTween.scale(icon, new Vector3(1, 1, 1), 0.2f).setEase(LeanTweenType.easeOutCirc);
            mouseIsDown = false;
            TouchManager.touchEnable = true;
        }
        else if(mouseIsDown && exitButton) {
            mouseIsDown = false;
            TouchManager.touchEnable = true;
        }
    }

    /// <summary>
    /// Sets the active look at once, with no animation, and leaves selected unchanged; on overview
    /// buttons the close icon replaces the open icon.
    /// </summary>
    public void activateButton() {
        active = true;
        LeanTween.cancel(highlight.gameObject);
        highlight.transform.localScale = new Vector3(1, 1, 1);
        if(state == State.itemOverview || state == State.carOverview) {
            close.SetActive(true);
            open.SetActive(false);
        }
    }

    /// <summary>
    /// Counterpart of activateButton: shrinks the highlight with a tween and stops the pulse;
    /// selected is left as it was.
    /// </summary>
    public void deactivate() {
        LeanTween.cancel(highlight.gameObject);
        active = false;
        LeanTween.scale(highlight.gameObject, new Vector3(0, 0, 0), 0.15f).setEase(LeanTweenType.easeInBack);
        ButtonAnimations.stopButtonAnim(gameObject);
        if(state == State.itemOverview || state == State.carOverview) {
            close.SetActive(false);
            open.SetActive(true);
        }
    }

    public void showHighlight() {
        LeanTween.cancel(highlight.gameObject);
        highlight.transform.localScale = new Vector3(1, 1, 1);
    }

    public void hideHighlight() {
        LeanTween.cancel(highlight.gameObject);
        highlight.transform.localScale = new Vector3(0, 0, 0);
    }
}
