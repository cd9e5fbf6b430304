/*
 * A page indicator dot that marks itself current by showing its child named "active"; init looks
 * up that child and starts the dot unhighlighted.
 */
using UnityEngine;

public class NaviDot : MonoBehaviour
{
    public Transform active;

    int id;

    public void init(int id)
    {
        this.id = id;
        active = transform.Find("active");
        setInactive();
    }

    public void setActive()
    {
        active.gameObject.SetActive(true);
    }

    public void setInactive()
    {
        active.gameObject.SetActive(false);
    }

    public void deleteItem()
    {
        Destroy(gameObject);
    }
}
