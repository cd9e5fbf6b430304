/*
 * A cover placed over grid blocks. deleteOverlays removes every block item found at its main ray
 * points. dectectNeighborBlock asks each block under its bottom ray points to recompute its wall
 * or lane state. Both methods probe with Physics2D.RaycastAll from ray transform positions. The
 * bottom ray list is filled from the bottomRayHolder children in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlockCover : MonoBehaviour
{

    public List<Transform> mainRays = new List<Transform>();
    public ColliderItem colliderItem;

    public Transform bottomRayHolder;

    List<Transform> bottomRayList = new List<Transform>();

    void Awake() {
        foreach (Transform ray in bottomRayHolder) {
            bottomRayList.Add(ray);
        }
    }

    public void deleteOverlays()
    {
        for(int i = 0; i < mainRays.Count; i++) {

            Transform ray_transform = mainRays[i];

            Ray2D ray = new Ray2D(new Vector2(ray_transform.position.x, ray_transform.position.y), Vector3.forward);
            RaycastHit2D[] hits = Physics2D.RaycastAll(ray.origin, ray.direction);

            foreach (RaycastHit2D hit in hits)
            {
                ColliderItem item = hit.collider.transform.GetComponent<ColliderItem>();
                // Only items that carry a block are deleted; items without one are kept.
                if(item && item.block) {
                    item.deleteItem();
                }
            }
        }
    }
    public void dectectNeighborBlock()
    {
        for (int i = 0; i < bottomRayList.Count; i++)
        {
            Transform ray_transform = bottomRayList[i];
            Ray2D ray = new Ray2D(new Vector2(ray_transform.position.x, ray_transform.position.y), Vector3.forward);
            RaycastHit2D[] hits = Physics2D.RaycastAll(ray.origin, ray.direction);

            foreach (RaycastHit2D hit in hits)
            {
                ColliderItem item = hit.collider.transform.GetComponent<ColliderItem>();
                // The cover's own item is skipped, so only the other items beneath it are updated.
                if (item && item != colliderItem)
                {
                    if (item.block)
                    {
                        item.block.dectectNeighborBlock();
                    }
                }
            }
        }
    }
}
