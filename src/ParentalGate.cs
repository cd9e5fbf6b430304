/*
 * Shows a random addition task and checks the digits typed on a number pad. A correct two-digit
 * answer triggers the bundle purchase through the preview panel, and a wrong one shakes the task
 * and poses a new one. showPanel must run first so that setCase sets the answer and clears earlier
 * input.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParentalGate : MonoBehaviour {

	public BundlePreviewPanel bundlePreviewPanel;

	public GameObject taskHolder;
	public Text taskLabel;
	public Text resultLabel;
	int result;
	int currentResult;
	string resultString;
    bool enable = true;

	public void setCase(){
        enable = true;
		currentResult = 0;
		resultString = string.Empty;
		// Range's upper bound is exclusive, so each addend is 9 to 19 and the sum is 18 to 38,
		// always two digits.
		int nOne = UnityEngine.Random.Range(9, 20);
		int nTwo = UnityEngine.Random.Range(9, 20);

		result = nOne + nTwo;
		taskLabel.text = nOne + " + " + nTwo + " =";
		resultLabel.text = "__";
	}

	public void setNumber(int num){
        if(!enable)
            return;
		int tmp = num;
		// The first digit counts as tens: for an answer of 27, pressing 2 adds 20, then pressing 7
		// brings the total to 27.
		if(resultString == string.Empty){
			tmp = num * 10;
		}
		resultString += num;
		currentResult = currentResult + tmp;
		resultLabel.text = resultString;
		if(resultString.Length >= result.ToString().Length){
			if(currentResult == result){
				LeanTween.delayedCall(0.5f, purchaseBundle);
			}
			else{
				float xPos = taskHolder.transform.localPosition.x;
				LeanTween.moveLocalX(taskHolder, xPos - 70, 0.1f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() => {
					LeanTween.moveLocalX(taskHolder, xPos + 70, 0.1f).setEase(LeanTweenType.easeInQuad).setOnComplete(() => {
						LeanTween.moveLocalX(taskHolder, xPos - 35, 0.08f).setEase(LeanTweenType.easeInQuad).setOnComplete(() => {
							LeanTween.moveLocalX(taskHolder, xPos + 35, 0.06f).setEase(LeanTweenType.easeInQuad).setOnComplete(() => {
								LeanTween.moveLocalX(taskHolder, xPos, 0.04f).setEase(LeanTweenType.easeInQuad).setOnComplete(() => {
									LeanTween.cancel(taskHolder);
                                    // Input stays blocked until setCase re-enables it 0.7 seconds
                                    // later.
                                    enable = false;
                                    LeanTween.delayedCall(0.7f, setCase);
								});
							});
						});
					});
				});
			}
		}
	}

    public void purchaseBundle(){
        bundlePreviewPanel.purchaseBundle();
    }

	public void showPanel(){
		setCase();
		gameObject.SetActive(true);
	}

	public void hidePanel(){
		gameObject.SetActive(false);
	}
}
