/*
 * setIcon shows the star icon when BundleSettings.unlocked is true and the lock icon otherwise,
 * hiding the other one.
 */
using UnityEngine;

public class ItemLock : MonoBehaviour {

    public GameObject starIcon;
    public GameObject lockIcon;

    public void setIcon(){
        if (!BundleSettings.unlocked)
        {
            starIcon.SetActive(false);
            lockIcon.SetActive(true);
        }
        else
        {
            starIcon.SetActive(true);
            lockIcon.SetActive(false);
        }
    }
}
