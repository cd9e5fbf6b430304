/*
 * Slides a UI tray vertically between a hidden y of -320 and a shown y of 108, using LeanTween
 * value tweens whose every step is written into the anchored position. Each move first cancels any
 * tween on this object, and hiding ends with the object deactivated.
 */
using UnityEngine;

public class BottomTray : MonoBehaviour {
    public RectTransform rectTrans;

    private void Awake() {
        rectTrans.anchoredPosition = new Vector2(rectTrans.anchoredPosition.x, -320);
    }

    public void moveIn() {
        // Cancelling first keeps a running moveOut from deactivating the tray in its completion
        // callback after the tray has been shown again.
        LeanTween.cancel(gameObject);
        rectTrans.anchoredPosition = new Vector2(rectTrans.anchoredPosition.x, -320);
        gameObject.SetActive(true);
        LeanTween.value(gameObject, rectTrans.anchoredPosition.y, 108, 0.45f)
            .setEase(LeanTweenType.easeOutCubic)
            .setOnUpdate(moveToPosition);
    }

    public void moveOut() {
        LeanTween.cancel(gameObject);
        LeanTween.value(gameObject, rectTrans.anchoredPosition.y, -320, 0.25f)
            .setEase(LeanTweenType.easeOutCubic)
            .setOnUpdate(moveToPosition)
            .setOnComplete(() => {
                gameObject.SetActive(false);
            });
    }

    private void moveToPosition(float yPos) {
        rectTrans.anchoredPosition = new Vector3(rectTrans.anchoredPosition.x, yPos);
    }

    public void closePanel() {
        rectTrans.anchoredPosition = new Vector3(rectTrans.anchoredPosition.x, -320);
        gameObject.SetActive(false);
    }
}
