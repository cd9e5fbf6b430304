/*
 * Animates a UI star that pops in at a given anchored position, glides to targetPosition, then
 * shrinks and destroys itself. Callers must set targetPosition before init, because the move tween
 * reads it there.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimatedStar : MonoBehaviour {
	
	public StarCounter starCounter;
	
	RectTransform rectTrans;
	Image image;
	public Vector3 targetPosition;
	
	public void init(Vector3 pos, float id){
		rectTrans = transform.GetComponent<RectTransform>();
		image = transform.GetComponent<Image>();
		image.enabled = true;
		rectTrans.anchoredPosition3D = pos;
		transform.localScale = new Vector3(0,0,0); 
		
		// Staggers stars by index, so id 0 starts at once and id 2 waits 2/8 = 0.25 s.
		float delay = id/8;
		
		LeanTween.scale(gameObject, new Vector3(1,1,1), 0.4f).setEase(LeanTweenType.easeOutQuart).setDelay(delay).setOnComplete(
			()=>{
				LeanTween.scale(gameObject, new Vector3(0,0,0), 0.2f).setEase(LeanTweenType.easeInBack).setOnComplete(
				()=>{
					Destroy(gameObject);
				});
			});
		LeanTween.value(gameObject, move, rectTrans.anchoredPosition3D, targetPosition, 0.6f).setEase(LeanTweenType.easeOutCubic).setDelay(delay);
	}
	
	void move(Vector3 val){
		rectTrans.anchoredPosition3D = val;
	}
}
