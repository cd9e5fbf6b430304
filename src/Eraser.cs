/*
 * Moves an eraser cursor with the touch and deletes items under it through ToolPanelUtils, playing
 * a particle and a sound for each deletion. startDrag begins a session, dragItem moves the cursor
 * and erases while enable is set, and stopDrag ends the session. On a normal press, erasing during
 * movement waits for checkTap, scheduled 0.25 s later; a press that stayed within 10 scaled units
 * counts as a tap, and a tap erases once on release.
 */
using UnityEngine;

public class Eraser : MonoBehaviour {
    public ToolPanel toolPanel;
    public GameObject icons;
    public GameObject preview;
    public GameObject eraser;
    public GameObject drag;
    public bool isActive;
    public bool enable = true;
    private bool dragging;
    private Transform itemHolder;
    private Vector3 startPos;


    public void Start() {
        gameObject.SetActive(false);
    }

    public void startDrag(Vector3 touchPos, bool deleteItem) {
        // When deleteItem is set, checkTap is not scheduled, so enable stays false for the whole
        // drag and only the erase in stopDrag can remove an item.
        if(!deleteItem) {
            InvokeRepeating("checkTap", 0.25f, 0);
            startPos = Input.mousePosition;
            dragging = false;
        }

        isActive = true;
        enable = false;
        gameObject.SetActive(true);
        eraser.SetActive(true);
        drag.SetActive(false);
        transform.localPosition = new Vector3(touchPos.x, touchPos.y, 0);
    }


    public void checkTap() {
        Vector3 newMousePos = Input.mousePosition;
        // Movement is divided by Main.minScaleValue, so the 10-unit tap limit is measured in
        // scaled units; for example, a 15-pixel move at scale 2 gives 7.5, which is still a tap.
        float xDif = Mathf.Abs(newMousePos.x - startPos.x)/Main.minScaleValue;
        float yDif = Mathf.Abs(newMousePos.y - startPos.y)/Main.minScaleValue;

        if(xDif < 10 && yDif < 10) {
            dragging = false;
        }
        else {
            dragging = true;
        }

        enable = true;
    }

    public void waitOnDrag() {
    }

    private void eraseItem() {
        bool itemWasDeleted = ToolPanelUtils.eraseItem(transform.localPosition);
        if(itemWasDeleted) {
            ToolPanelUtils.addParticle(itemHolder, transform.localPosition);
            SoundFX.playSound("editor_delete");
        }
    }

    public void dragItem(Vector3 touchPos) {
        transform.localPosition = new Vector3(touchPos.x, touchPos.y, 0);
        if(enable) {
            eraseItem();
        }
    }

    public void stopDrag() {
        isActive = false;
        enable = true;
        gameObject.SetActive(false);
        eraser.SetActive(false);
        drag.SetActive(false);

        if(!dragging) {
            eraseItem();
        }
        dragging = false;
    }
}
