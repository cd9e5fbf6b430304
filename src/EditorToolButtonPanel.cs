/*
 * Slides a panel horizontally between its editor-set x, read in Awake, and the mirrored x on the
 * other side of the anchor. moveIn snaps the panel to the mirrored x and tweens it in over 0.45 s;
 * moveOut tweens it back over 0.25 s and then deactivates it. For example, a default x of 80 hides
 * the panel at -80.
 */
using UnityEngine;

public class EditorToolButtonPanel : MonoBehaviour {
    public RectTransform rectTransform;
    private float defaultPos;

     private void Awake() {
        defaultPos = rectTransform.anchoredPosition.x;
    }

    public void moveIn() {
        rectTransform.anchoredPosition = new Vector3(-defaultPos, rectTransform.anchoredPosition.y);
        gameObject.SetActive(true);

        LeanTween.cancel(gameObject);
        LeanTween.value(gameObject, rectTransform.anchoredPosition.x, defaultPos, 0.45f)
            .setEase(LeanTweenType.easeOutCubic)
            .setOnUpdate(moveToPosition);
    }

    public void moveOut() {
        LeanTween.cancel(gameObject);
        LeanTween.value(gameObject, rectTransform.anchoredPosition.x, -defaultPos, 0.25f)
            .setEase(LeanTweenType.easeOutCubic)
            .setOnUpdate(moveToPosition)
            .setOnComplete(() => {
                gameObject.SetActive(false);
            });
    }

    private void moveToPosition(float xPos) {
        rectTransform.anchoredPosition = new Vector3(xPos, rectTransform.anchoredPosition.y);
    }
}
