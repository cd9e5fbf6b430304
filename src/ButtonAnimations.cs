/*
 * Static LeanTween helpers that loop a button animation forever. Each tween's completion callback
 * starts the next leg, and the last leg calls the same method again, so a pulse or jump repeats
 * until stopButtonAnim cancels every tween on the object.
 */
using UnityEngine;

public class ButtonAnimations : MonoBehaviour {


	public static void startButtonPuls( GameObject item ) {
        LeanTween.scale(item, new Vector3(0.92f, 0.92f, 0.92f), 0.45f).setEase(LeanTweenType.easeInQuad).setOnComplete(() => {
            LeanTween.scale(item, new Vector3(1f, 1f, 1f), 0.85f).setEase(LeanTweenType.easeOutQuint).setOnComplete(() => {
            startButtonPuls(item);
        });
            });
    }

	public static void startButtonJump( GameObject item, float yPos  ){
		LeanTween.moveLocalY (item, yPos, 0.45f).setEase(LeanTweenType.easeInCubic).setOnComplete(()=>{
			// The item rises 30 units above yPos, and the next loop drops it back to yPos.
			LeanTween.moveLocalY (item, yPos + 30f, 0.7f).setEase(LeanTweenType.easeOutCubic).setOnComplete(()=>{
				startButtonJump(item, yPos);
			});
		});
	}

	public static void stopButtonAnim( GameObject item){
		LeanTween.cancel (item);
	}

}
