/*
 * Drives the star counter panel. All state is static and reaches the scene through the instance
 * that Awake records, so Awake must run before any static call. countStars slides the panel in,
 * updates and saves the score, animates the bar and spawns a floating count label. Reaching the
 * task target runs addGift, which keeps the overflow in rest, and half a second later setNewTask
 * starts the next target from that overflow.
 */
using UnityEngine;
using System.Collections.Generic; 
using UnityEngine.UI;

public class StarCounter : MonoBehaviour
{
		public GiftAnimation giftAnimation;
		public Text label;
		public Image baseImage;
		public Image previewSlider;
		public Image slider;
		public Image star;
		public static int totalCount = 0;
		public static int currentCount = 0;
		/// <summary>
		/// Stars earned past the last target, carried into the next task by setNewTask.
		/// </summary>
		private static int rest = 0;
		public static List<Star> starCollection = new List<Star>();
		private static RectTransform rectTransform;
		private static RectTransform sliderRect;
		private static RectTransform previewSliderRect;
		private static StarCounter instance;
		private static Vector2 newSliderSize;
		/// <summary>
		/// False from a reached target until the next task. Meanwhile the bar is drawn full and the
		/// end of the slider tween grants the gift.
		/// </summary>
		private static bool enable;
		public GameObject counterLabel;
		public GameObject starCountLabel;
		public GameObject comboCountLabel;
		public Transform labelParent;
		/// <summary>
		/// While true the bar is drawn full and the label shows the plain count instead of "current
		/// / total".
		/// </summary>
		private static bool endless = true;
		
		void Awake ()
		{
				instance = this;
				rectTransform = instance.transform.GetComponent<RectTransform> ();
				hideItem ();
		}

		// Use this for initialization
		void Start ()
		{
				currentCount = ScoreData.data.score.currentScore;
				totalCount = ScoreData.data.score.currentTask;
				enable = true;
				setSlider ();
		}

		public static void setNewTask ()
		{
				totalCount = ScoreData.setCurrentTask ();
				currentCount = rest;
				setScoreLabel ();
				// Overflow at or above the new target grants another gift at once. For example,
				// rest 12 against a target of 10 gives a gift and leaves rest 2, so one large
				// count can chain gifts. A count of zero never does.
				if (currentCount > 0 && currentCount >= totalCount) {
						addGift ();
						
				} else {
						float percent = Utils.getPercent (totalCount, currentCount);
						float rectSize = Utils.getSizeFromPercent (percent, instance.baseImage.rectTransform.sizeDelta.x);
						Vector2 sizeDelta = new Vector2 (rectSize, instance.slider.rectTransform.sizeDelta.y);
						instance.previewSlider.rectTransform.sizeDelta = sizeDelta;
						// Both bars jump straight to the new fill without a tween.
						instance.slider.rectTransform.sizeDelta = sizeDelta;
						enable = true;
				}
		}

		public static void countStars (int val, bool combo = false)
		{
				endless = true;
				// Cancelling first drops the pending hide, so each new star pushes the 2.5 second
				// hide back.
				LeanTween.cancel (instance.gameObject);
				showItem ();
				LeanTween.delayedCall (instance.gameObject, 2.5f, hideItem);
				// The count shown is the stored total plus val, read before ScoreData is updated.
				currentCount = ScoreData.data.score.totalScore + val;
				ScoreData.setTotalScore (val);
				ScoreData.saveData ();
				setSlider ();
				
				GameObject targetLabel = null;
				if (!combo) {
						targetLabel = Instantiate (instance.starCountLabel);
				} else {
						targetLabel = Instantiate (instance.comboCountLabel);
				}
				
				targetLabel.name = "counterLabel";
				targetLabel.transform.SetParent (instance.transform.parent.transform);
				CounterLabel targetComponent = targetLabel.transform.GetComponent<CounterLabel> ();
				// A label without a CounterLabel is parented but never given its value.
				if (targetComponent) {
						
						targetComponent.init (val);
				}
		}

		public static void addGift ()
		{

				// For example, 13 stars against a target of 10 leave rest 3. A count below the
				// target clamps rest to 0.
				rest = currentCount - totalCount;
				if (rest <= 0) {
						rest = 0;
				}
				enable = false;
				currentCount = totalCount;
				setScoreLabel ();
				instance.giftAnimation.startAnimation ();
				
				LeanTween.delayedCall (instance.gameObject, 0.2f, instance.hideCounter);
				// This delayed call is not tied to the panel object, so cancelling the panel's
				// tweens does not stop setNewTask.
				LeanTween.delayedCall (0.5f, setNewTask);
				ScoreData.addGift ();
		}

		public void hideCounter ()
		{
				gameObject.SetActive (false);
				hideItem ();
		}
		
		/// <summary>
		/// Updates only the label and pulses the star, leaving the bar as it is.
		/// </summary>
		public static void setEndlessSlider ()
		{
				instance.label.text = currentCount.ToString ();
				LeanTween.cancel (instance.star.gameObject);
				LeanTween.scale (instance.star.gameObject, new Vector3 (1.3f, 1.3f, 1.3f), 0.1f).setEase (LeanTweenType.easeOutBack).setOnComplete (() => {
						LeanTween.scale (instance.star.gameObject, new Vector3 (1, 1, 1), 0.45f).setEase (LeanTweenType.easeOutSine);
				});
				
				LeanTween.color (instance.star.rectTransform, Utils.HexToColor ("FFFFFF"), 0.25f).setEase (LeanTweenType.easeOutBack).setOnComplete (() => {
						LeanTween.color (instance.star.rectTransform, Utils.HexToColor ("F2DE00"), 0.45f).setEase (LeanTweenType.easeOutSine);
				});
		}


		public static void setSlider ()
		{

				// The bar fills in two layers. previewSlider tweens from the slider's old width to
				// the new one over 0.35 seconds, while slider is shown at the preview's previous
				// size and then hidden. Percent 100 means a full bar.
				float percent = Utils.getPercent (totalCount, currentCount);
				if (!enable || endless) {
						percent = 100;
				}
				float rectSize = Utils.getSizeFromPercent (percent, instance.baseImage.rectTransform.sizeDelta.x);
				Vector2 sizeDelta = new Vector2 (rectSize, instance.slider.rectTransform.sizeDelta.y);
				
				// The star scales up to 1.3 and back to 1, flashing to the first colour and easing
				// to the second.
				LeanTween.cancel (instance.star.gameObject);
				LeanTween.scale (instance.star.gameObject, new Vector3 (1.3f, 1.3f, 1.3f), 0.1f).setEase (LeanTweenType.easeOutBack).setOnComplete (() => {
						LeanTween.scale (instance.star.gameObject, new Vector3 (1, 1, 1), 0.45f).setEase (LeanTweenType.easeOutSine);
				});
				
				LeanTween.color (instance.star.rectTransform, Utils.HexToColor ("FFFFFF"), 0.25f).setEase (LeanTweenType.easeOutBack).setOnComplete (() => {
						LeanTween.color (instance.star.rectTransform, Utils.HexToColor ("F2DE00"), 0.45f).setEase (LeanTweenType.easeOutSine);
				});
				
				LeanTween.cancel (instance.previewSlider.gameObject);
				instance.previewSlider.color = Utils.HexToColor ("FFFFFF");
				
				LeanTween.value (instance.previewSlider.gameObject, movePreview, instance.slider.rectTransform.sizeDelta.x, sizeDelta.x, 0.35f).setEase (LeanTweenType.easeOutCubic).setOnComplete (() => {
						LeanTween.color (instance.previewSlider.rectTransform, Utils.HexToColor ("F2DE00"), 0.25f);
						instance.slider.enabled = false;
						if (!enable) {
								addGift ();
						}
				});
				instance.slider.enabled = true;
				instance.slider.rectTransform.sizeDelta = instance.previewSlider.rectTransform.sizeDelta;
				setScoreLabel ();

		}

		static void movePreview (float val)
		{
				instance.previewSlider.rectTransform.sizeDelta = new Vector2 (val, instance.previewSlider.rectTransform.sizeDelta.y);
		}
		
		static void setScoreLabel ()
		{
				string targetString = string.Empty;

				if (!endless) {
						
						int currentScore = currentCount;
						// Capped so that, for example, 12 of 10 reads "10 / 10". The extra stars
						// show up only after setNewTask carries them on.
						if (currentScore >= totalCount) {
								currentScore = totalCount;
						}
						targetString = currentScore + " / " + totalCount;
				} else {
						targetString = currentCount.ToString ();
				}
				
				instance.label.text = targetString.ToString ();
		}
		/*******************************************
	 * 
	 * 
	 * ANIMATING
	 * 
	 * 
	 * *********************************************/

		public static void hideItem ()
		{
				// Hiding slides the panel's anchored y to 100 over 0.5 seconds, and showing slides
				// it to -100 over 0.05 seconds. move always resets x to 0.
				LeanTween.cancel (instance.gameObject);
				LeanTween.value (instance.gameObject, move, rectTransform.anchoredPosition.y, 100, 0.5f).setEase (LeanTweenType.easeOutQuint);
		}
		
		public static void showItem ()
		{
				instance.gameObject.SetActive (true);
				LeanTween.cancel (instance.gameObject);
				LeanTween.value (instance.gameObject, move, rectTransform.anchoredPosition.y, -100, 0.05f).setEase (LeanTweenType.easeOutQuint);
		}
		
		
		private static void move (float val)
		{
				rectTransform.anchoredPosition = new Vector2 (0, val);
		}
		
}
