/*
 * Arrow that, while a mission vehicle is active with no tool enabled and items remain, sits on the
 * vehicle's "MissionMarker" child. It turns toward the nearest active item in the selection and
 * hides its image within 30 units of it. fadeIn and fadeOut tween its scale.
 */
using UnityEngine;

public class MissionMarker : MonoBehaviour
{
    public GameObject image;
    Vector3 defaultScale;

    void Start()
    {
        deactivate();
        // defaultScale is read after deactivate; fadeIn tweens back to this size from zero.
        defaultScale = transform.localScale;
    }

    public void activate()
    {
        gameObject.SetActive(true);
    }

    public void deactivate()
    {
        gameObject.SetActive(false);
    }

    public void fadeIn()
    {
        LeanTween.scale(gameObject, defaultScale, 0.25f).setEase(LeanTweenType.easeOutBack);
    }

    public void fadeOut()
    {
        LeanTween.scale(gameObject, new Vector3(0, 0, 0), 0.1f).setEase(LeanTweenType.easeOutQuad);
    }

    void Update()
    {
        if ((!TouchManager.toolEnable) && (Main.missionManager.currentSelection.Count > 0) &&
            (Main.touchManager.activeVehicle.missionVehicle))
        {
            transform.position = Main.touchManager.activeVehicle.transform.Find("MissionMarker").transform.position;
            // The large starting value lets any item win. Because of <=, the later of two equally
            // near items is chosen.
            float shortestDistance = 100000;
            MissionItem closestItem = null;
            foreach (MissionItem item in Main.missionManager.currentSelection)
            {
                if (item.isActive)
                {
                    float currDistance = Vector3.Distance(transform.position, item.transform.position);
                    if (currDistance <= shortestDistance)
                    {
                        shortestDistance = currDistance;
                        closestItem = item;
                    }
                }
            }

            if (closestItem)
            {
                Vector3 direction = (closestItem.transform.position - transform.position);
                // Atan2 gives the angle from the +x axis, so an item straight above points the
                // arrow at 90 degrees.
                float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
                transform.rotation = Quaternion.Euler(0, 0, angle);

                if (shortestDistance <= 30f)
                {
                    if (image.activeSelf)
                    {
                        image.SetActive(false);
                    }
                }
                else
                {
                    if (!image.activeSelf)
                    {
                        image.SetActive(true);
                    }
                }
            }
        }
    }
}
