/*
 * A grid block that either stands as a wall or lies as a lane, with a list of damage-stage
 * sprites. Hits relayed by BrickCollider call toggleBlock, which advances to the next stage. After
 * the last stage, destroyBlock turns the block into a lane, may delete what rests on it, spawns
 * particles and counts a star. dectectNeighborBlock raycasts from the item's ray points to find
 * items above and below, and sets the wall or lane state of this block and the block beneath.
 * setCollider then drops the wall collider between two wall neighbors. Blocks call each other's
 * detection, so a change spreads downward.
 */
using UnityEngine;
using System.Collections.Generic;

public class Block : MonoBehaviour {

    /// <summary>
    /// wall shows the wall object and lane shows the lane object. setState switches between them.
    /// </summary>
    public enum State {
        wall,
        lane
    }

    /// <summary>
    /// Water blocks keep their sprite colours in wall state and never count as side neighbours.
    /// Brick, bridge and dirt each have a sound; water plays none.
    /// </summary>
    public enum Type
    {
        brick,
        dirt,
        bridge,
        water
    }

    public ColliderItem colliderItem;
    /// <summary>
    /// The speed a hit must exceed on either axis, checked by BrickCollider, before it advances a
    /// stage.
    /// </summary>
    public float relativeVelocity = 15f;
    public GameObject wall;
    public GameObject lane;
    /// <summary>
    /// Damage stages shown one at a time. Index 0 is the intact look, and topCounter indexes the
    /// current one.
    /// </summary>
    public List<GameObject> blocks;

    List<Transform> bottomRayList = new List<Transform>();
    public Transform bottomRayHolder;

    public bool unbreakable = false;

    /// <summary>
    /// When true, each neighbour detection also refreshes the blocks below through updateDragState.
    /// </summary>
    public bool active = false;

    int topCounter = 0;
    int bottomCounter = 0;

    Collider2D wallCollider;

    public ColliderItem topNeighbor;
    public ColliderItem bottomNeighbor;

    public Type type;
    public State state;

    /// <summary>
    /// The stage being animated. The tween callbacks read this field, so they do nothing once it is
    /// null.
    /// </summary>
    GameObject nextBlock;

    /// <summary>
    /// Number of sides, from 0 to 2, that have a non-water wall block. It is rebuilt on every
    /// setCollider call.
    /// </summary>
    int sideBlockCount = 0;

    void Awake() {
        wallCollider = wall.GetComponent<Collider2D>();
    }

	void Start () {


        // All stages are hidden first, then only the first one is shown.
        foreach(GameObject block in blocks) {
            block.SetActive(false);
        }

        foreach (Transform ray in bottomRayHolder)
        {
            bottomRayList.Add(ray);
        }
        if (blocks.Count > 0)
        {
            GameObject block = blocks[0];
            block.SetActive(true);
        }

        // Neighbour detection runs at start so a newly placed block chooses its wall or lane
        // state.
        dectectNeighborBlock();
	}

    public void toggleBlock(string dir)
    {
        // With three stages, the first hit shows stage 1 and the second shows stage 2. The third
        // hit brings the counter to 3 and destroys the block.
        topCounter++;
        nextBlock = null;
        foreach (GameObject block in blocks)
        {
            block.SetActive(false);
        }

        if (topCounter >= blocks.Count)
        {
            destroyBlock();
            playSound();
        }
        else
        {
            nextBlock = blocks[topCounter];
            nextBlock.SetActive(true);
            playSound();
        }

        if (nextBlock)
        {
            // The next stage jumps 1 unit sideways toward the hit direction ("left" gives -1) and
            // shrinks to 0.8. It then springs back to 0 and full size with an overshooting ease.
            float x = 1f;
            if(dir=="left") {
                x = -x;
            }
            LeanTween.moveLocalX(nextBlock, x, 0.15f).setOnComplete(() =>
            {
                if (nextBlock)
                {
                    LeanTween.moveLocalX(nextBlock, 0f, 0.25f).setEase(LeanTweenType.easeOutBack);
                }
            });

            LeanTween.scale(nextBlock, new Vector3(0.8f, 0.8f, 1f), 0.15f).setOnComplete(() =>
            {
                if (nextBlock)
                {
                    LeanTween.scale(nextBlock, new Vector3(1f, 1f, 1f), 0.25f).setEase(LeanTweenType.easeOutBack);
                }
            });
        }
    }

    void playSound() {
        if(type==Type.brick) {
            SoundFX.playSound("brick");
        } else if(type==Type.bridge) {
            SoundFX.playSound("bridge");
        } else if(type==Type.dirt) {
            SoundFX.playSound("dirt");
        }
    }

    public void setState(State newState)
    {
        switch (newState)
        {
            case State.wall:
                setWallState();
                break;
            case State.lane:
                setLaneState();
                break;
        }
        state = newState;
    }

    void setWallState()
    {
        // Water blocks are left as they are. For other types, any stage sprite that is partly
        // transparent is reset to opaque white.
        if (type != Type.water)
        {
            foreach (GameObject block in blocks)
            {
                SpriteRenderer spriteRenderer = block.GetComponent<SpriteRenderer>();
                if (spriteRenderer)
                {
                    if (spriteRenderer.color.a < 1)
                    {
                        spriteRenderer.color = new Color32(255, 255, 255, 255);     
                    }
                }
            }
        }
        wall.SetActive(true);
        lane.SetActive(false);
    }
    void setLaneState()
    {
        wall.SetActive(false);
        lane.SetActive(true);
    }

    /// <summary>
    /// Drops the block one grid row: gridID.y decreases by 1 and the world y by Main.gridWidth. The
    /// block is shown as a lane, and setStands is then called on its item.
    /// </summary>
    public void setToGround() {
        addParticle();
        setState(State.lane);
        colliderItem.gridID = new Vector2(colliderItem.gridID.x, colliderItem.gridID.y-1);
        float y = colliderItem.transform.position.y - Main.gridWidth;
        colliderItem.transform.position = new Vector3(colliderItem.transform.position.x, y, colliderItem.transform.position.z);
        colliderItem.setStands();
    }

    void addParticle() {
        // Dirt particles are used for every type except brick.
        string prefab = "DirtParticle";
        if (type == Type.brick)
        {
            prefab = "BricksParticle";
        }

        GameObject particleObj = Instances.getItem(prefab);
        if(particleObj) {
            DisposableParticle particle = particleObj.transform.GetComponent<DisposableParticle>();
            if(particle) {
                particle.init(transform.position, transform.parent.transform, true);
            }
        }
    }

    public void destroyBlock()
    {

        // The neighbour above is looked up before the state changes to lane.
        ColliderItem topNeighbor = getTopNeighbor();

        setState(State.lane);

        // A breakable block removes a block of its own type resting on it. If the item above is a
        // cover instead, this block deletes itself. Either way, the grid's block colliders are
        // rebuilt.
        if (!unbreakable)
        {
            if (topNeighbor)
            {
                if (topNeighbor.block && topNeighbor.block.type == type)
                {
                    topNeighbor.deleteItem();
                    topNeighbor.grid.setBlockCollider();
                }
                else
                {
                    if (topNeighbor.blockCover)
                    {
                        colliderItem.deleteItem();
                        colliderItem.grid.setBlockCollider();
                    }
                }
            }
        }
        else
        {
            // An unbreakable block stays, but removes the block above it only when nothing rests
            // on that block in turn.
            if (topNeighbor && topNeighbor.block)
            {
                ColliderItem headTopNeighbor = topNeighbor.block.getTopNeighbor();
                if (!headTopNeighbor)
                {
                    topNeighbor.deleteItem();
                    topNeighbor.grid.setBlockCollider();
                }
            }
        }
        addParticle();
        // Every destroyed block is reported to StarCounter with a count of 1.
        StarCounter.countStars(1, false);
    }

    /// <summary>
    /// Raycasts from each of the item's ray points and keeps any other item placed higher. With
    /// several such hits the last one found is returned; null means nothing is above.
    /// </summary>
    public ColliderItem getTopNeighbor()
    {
        ColliderItem result = null;
        for(int i = 0; i < colliderItem.rayList.Count; i++) {
            Transform ray_transform =  colliderItem.rayList[i];

            Ray2D ray = new Ray2D(new Vector2(ray_transform.position.x, ray_transform.position.y), Vector3.forward);
            RaycastHit2D[] hits = Physics2D.RaycastAll(ray.origin, ray.direction);

            foreach (RaycastHit2D hit in hits)
            {
                ColliderItem item = hit.collider.transform.GetComponent<ColliderItem>();
                if (item && item != colliderItem)
                {
                    if (item.transform.position.y > colliderItem.transform.position.y)
                    {
                        result = item;
                    }
                }
            }
        }
        return result;
    }

    public void setActive(bool activate)
    {
        active = activate;
    }

    public bool dectectNeighborBlock()
    {

        bool complete = true;
        // In the level UI state, detection is skipped and the method reports complete.
        if (UI.state != UI.State.level)
        {
            bool topComplete = true;
            bool bottomComplete = true;
            topNeighbor = null;
            bottomNeighbor = null;

            // For each hit other than itself: a higher item that is not a block marks the top
            // incomplete and forces lane, while a higher block becomes topNeighbor. A lower item
            // sets bottomNeighbor if it is a block, or marks the bottom incomplete if not.
            for (int i = 0; i < colliderItem.rayList.Count; i++)
            {
                Transform ray_transform = colliderItem.rayList[i];

                Ray2D ray = new Ray2D(new Vector2(ray_transform.position.x, ray_transform.position.y), Vector3.forward);
                RaycastHit2D[] hits = Physics2D.RaycastAll(ray.origin, ray.direction);

                foreach (RaycastHit2D hit in hits)
                {
                    ColliderItem item = hit.collider.transform.GetComponent<ColliderItem>();
                    if (item && item != colliderItem)
                    {
                        if (item.transform.position.y > colliderItem.transform.position.y)
                        {
                            if (!item.block)
                            {
                                topComplete = false;
                                setState(State.lane);
                            }
                            else
                            {
                                topNeighbor = item;
                                topComplete = true;
                            }
                        }
                        else
                        {
                            if (item.transform.position.y < colliderItem.transform.position.y)
                            {
                                if (!item.block)
                                {
                                    bottomComplete = false;
                                }
                                else
                                {
                                    bottomComplete = true;
                                    bottomNeighbor = item;
                                }
                            }
                        }

                        // A cover on a higher grid row makes this block a wall with the cover as
                        // its top neighbour. A cover on the same or a lower row marks both sides
                        // incomplete.
                        if (item.blockCover)
                        {

                            if (colliderItem.gridID.y < item.gridID.y)
                            {
                                topComplete = true;
                                setState(State.wall);
                                topNeighbor = item;
                            }
                            else if (colliderItem.gridID.y >= item.gridID.y)
                            {
                                topComplete = false;
                                bottomComplete = false;
                            }
                        }
                    }
                }
            }

            // With a block or cover above, this block stands as a wall showing stage 0. With
            // nothing above, it lies as a lane.
            if (topComplete)
            {

                if (topNeighbor)
                {
                    if (blocks.Count > 0)
                    {
                        setState(State.wall);
                        GameObject block = blocks[0];
                        block.SetActive(true);
                    }
                }
                else
                {
                    setState(State.lane);
                }
            }

            // A block found below becomes a wall with its first stage shown, since something now
            // rests on it.
            if (bottomComplete && bottomNeighbor)
            {

                if (bottomNeighbor.block.blocks.Count > 0)
                {
                    bottomNeighbor.block.setState(State.wall);
                    GameObject block = bottomNeighbor.block.blocks[0];
                    block.SetActive(true);
                }
            }
            // Returns false when either side met a non-block item, or a cover at or below this
            // row.
            if (!topComplete || !bottomComplete)
            {
                complete = false;
            }

            if (active)
            {
                updateDragState();
            }
        }
        return complete;
    }

    public void setCollider()
    {
        sideBlockCount = 0;
        // Only non-water walls are affected. A wall between two non-water wall blocks gets
        // sideBlockCount 2 and its own collider is disabled; otherwise the collider is enabled.
        if (type != Type.water)
        {
            if (state == State.wall)
            {
                getSideNeighbor();
                if (sideBlockCount >= 2)
                {
                    wallCollider.enabled = false;
                }
                else
                {
                    wallCollider.enabled = true;
                }
            }
        }
    }

    void getSideNeighbor()
    {
        int count = 0;

        // Side checks run only when neither the block below nor the block above is water. A
        // missing neighbour, or one without a block, counts as not water.
        if (!bottomNeighbor || (!bottomNeighbor.block) || (bottomNeighbor && bottomNeighbor.block && bottomNeighbor.block.type != Type.water))
        {
            if (!topNeighbor || (!topNeighbor.block) || (topNeighbor && topNeighbor.block && topNeighbor.block.type != Type.water))
            {
                // Probes 6 units to the left and 6 to the right of the item. Each side adds at
                // most 1, however many matching items it hits.
                Ray2D r_left = new Ray2D(new Vector2(colliderItem.transform.position.x - 6, colliderItem.transform.position.y), Vector3.forward);
                RaycastHit2D[] lefts = Physics2D.RaycastAll(r_left.origin, r_left.direction);

                bool hit_left = false;
                foreach (RaycastHit2D hit_left_item in lefts)
                {
                    ColliderItem item = hit_left_item.collider.transform.GetComponent<ColliderItem>();
                    if (item && item != colliderItem && item.block)
                    {
                        if (item.block.state == State.wall)
                        {
                            if (item.block.type != Type.water)
                            {
                                if (!hit_left)
                                {
                                    hit_left = true;
                                    sideBlockCount += 1;
                                }
                            }
                        }
                    }
                }

                Ray2D r_right = new Ray2D(new Vector2(colliderItem.transform.position.x + 6, colliderItem.transform.position.y), Vector3.forward);
                RaycastHit2D[] rights = Physics2D.RaycastAll(r_right.origin, r_right.direction);

                bool hit_right = false;
                foreach (RaycastHit2D hit_right_item in rights)
                {
                    ColliderItem item = hit_right_item.collider.transform.GetComponent<ColliderItem>();
                    if (item && item != colliderItem && item.block)
                    {
                        if (item.block.state == State.wall)
                        {
                            if (item.block.type != Type.water)
                            {
                                if (!hit_right)
                                {
                                    hit_right = true;
                                    sideBlockCount += 1;

                                }
                            }
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Re-runs detection on the remembered bottom neighbour and on every block under the bottom ray
    /// points, so blocks below update after this one moves. Active blocks among them repeat this
    /// further down.
    /// </summary>
    public void updateDragState()
    {
        if (bottomNeighbor)
        {
            bottomNeighbor.block.dectectNeighborBlock();
        }

        for (int i = 0; i < bottomRayList.Count; i++)
        {
            Transform ray_transform = bottomRayList[i];
            Ray2D ray = new Ray2D(new Vector2(ray_transform.position.x, ray_transform.position.y), Vector3.forward);
            RaycastHit2D[] hits = Physics2D.RaycastAll(ray.origin, ray.direction);

            foreach (RaycastHit2D hit in hits)
            {
                ColliderItem item = hit.collider.transform.GetComponent<ColliderItem>();
                if(item && item != colliderItem) {
                    if (item.block)
                    {
                        item.block.dectectNeighborBlock();
                    }    
                }
            }
        }
    }
}
