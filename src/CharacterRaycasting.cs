/*
 * Casts up to six 2D rays every frame from child transforms found by name anywhere under this
 * object. For each ray it publishes, as public fields other code reads, whether something on
 * layerMask was hit, how far away, and which collider. The forward, step and eyes rays follow the
 * facing direction, the down ray slants a little forward, and the up and down-body rays stay
 * vertical. setDirection changes facing and refreshes the results at once. showRays draws the
 * probes as debug lines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterRaycasting : MonoBehaviour
{
    /// <summary>
    /// Per-probe results, rewritten by checkCollision on every Update. When nothing counts as a
    /// hit, the flag is false, the distance is -1 and the collider is null.
    /// </summary>
    public bool collisionUp;
    public bool collisionDown;
    public bool collisionForward;
    public bool collisionStep;
    public bool collisionEyes;
    public bool collisionDownBody;

    /// <summary>
    /// Cast lengths in world units. The actual cast reaches 0.001 further than each of these.
    /// </summary>
    public float rayLengthUp;
    public float rayLengthDown;
    public float rayLengthForward;
    public float rayLengthStep;
    public float rayLengthEyes;
    public float rayLengthDownBody;

    public float distanceUp;
    public float distanceDown;
    public float distanceForward;
    public float distanceStep;
    public float distanceEyes;
    public float distanceDownBody;

    public Collider2D forwardCollider;
    public Collider2D stepCollider;
    public Collider2D backCollider;
    public Collider2D eyesCollider;
    public Collider2D downCollider;
    public Collider2D upCollider;
    public Collider2D downBodyCollider;

    public LayerMask layerMask;
    /// <summary>
    /// Compared only against "right"; any other value is treated as facing left.
    /// </summary>
    private string direction = "right";

    private Transform rayForward;
    private Transform rayStep;
    private Transform rayEyes;
    private Transform rayDown;
    private Transform rayUp;
    private Transform rayDownBody;
    /// <summary>
    /// Shared by the forward, step and eyes rays; only setDirection flips it.
    /// </summary>
    private Vector2 forwardVector = Vector2.right;
    private Vector2 backVector = Vector2.left;
    private Vector2 downBodyVector = -Vector2.up;
    private Vector2 upVector = Vector2.up;
    private List<Transform> rays;
    public bool showRays;

    /// <summary>
    /// Horizontal lengths used for drawing only; setDirection negates them so the lines point the
    /// facing way.
    /// </summary>
    private float debugForwardVectorLen;
    private float debugStepVectorLen;
    private float debugEyesVectorLen;

    // Use this for initialization
    void Start()
    {
        rays = new List<Transform>();
        getRays(transform);
        debugForwardVectorLen = rayLengthForward;
        debugEyesVectorLen = rayLengthEyes;
        debugStepVectorLen = rayLengthStep;
        // A positive y component in the local rotation quaternion marks the character as facing
        // left. This sets only the direction string, so forwardVector keeps pointing right until
        // setDirection is called.
        if (transform.localRotation.y > 0)
        {
            direction = "left";
        }
    }

    // Update is called once per frame
    void Update()
    {
        checkCollision();
        if (showRays)
        {
            drawRaycast();
        }
    }

    /// <summary>
    /// Walks the whole hierarchy depth first, not just direct children. If two children share a ray
    /// name, the later one found replaces the field, and both are added to rays.
    /// </summary>
    void getRays(Transform currentTransform)
    {
        foreach (Transform child in currentTransform)
        {
            if (child.name == "rayForward")
            {
                rayForward = child;
                rays.Add(rayForward);
            }

            if (child.name == "rayStep")
            {
                rayStep = child;
                rays.Add(rayStep);
            }

            if (child.name == "rayEyes")
            {
                rayEyes = child;
                rays.Add(rayEyes);
            }

            if (child.name == "rayUp")
            {
                rayUp = child;
                rays.Add(rayUp);
            }

            if (child.name == "rayDown")
            {
                rayDown = child;
                rays.Add(rayDown);
            }

            if (child.name == "rayDownBody")
            {
                rayDownBody = child;
                rays.Add(rayDownBody);
            }

            getRays(child);
        }
    }

    /// <summary>
    /// Re-running checkCollision here makes the flags match the new facing at once, instead of on
    /// the next Update.
    /// </summary>
    public void setDirection(string dir)
    {
        direction = dir;
        if (direction == "right")
        {
            forwardVector = Vector2.right;
            debugForwardVectorLen = rayLengthForward;
            debugEyesVectorLen = rayLengthEyes;
            debugStepVectorLen = rayLengthStep;
        }
        else
        {
            forwardVector = -Vector2.right;
            debugForwardVectorLen = -rayLengthForward;
            debugEyesVectorLen = -rayLengthEyes;
            debugStepVectorLen = -rayLengthStep;
        }

        checkCollision();
    }

    void checkCollision()
    {
        Hashtable collision;
        // Each probe runs only if its transform was found. A missing probe keeps its previous
        // values. The Hashtable values are turned back into bool and float by way of ToString and
        // Parse.
        if (rayForward)
        {
            collision = checkCollision(new Ray2D(
                new Vector2(rayForward.position.x, rayForward.position.y),
                forwardVector), rayLengthForward);
            collisionForward = bool.Parse(collision["enable"].ToString());
            distanceForward = float.Parse(collision["distance"].ToString());
            forwardCollider = collision["collider"] as Collider2D;
        }

        if (rayStep)
        {
            collision = checkCollision(new Ray2D(
                new Vector2(rayStep.position.x, rayStep.position.y),
                forwardVector), rayLengthStep);
            collisionStep = bool.Parse(collision["enable"].ToString());
            distanceStep = float.Parse(collision["distance"].ToString());
            stepCollider = collision["collider"] as Collider2D;
        }

        if (rayEyes)
        {
            collision = checkCollision(new Ray2D(
                new Vector2(rayEyes.position.x, rayEyes.position.y),
                forwardVector), rayLengthEyes);
            collisionEyes = bool.Parse(collision["enable"].ToString());
            distanceEyes = float.Parse(collision["distance"].ToString());
            eyesCollider = collision["collider"] as Collider2D;
        }

        if (rayDown)
        {
            // The down ray leans 0.2 sideways for each 1 down, toward the facing side, so it
            // samples the ground slightly ahead.
            Vector2 downDirection;
            if (direction == "right")
            {
                downDirection = new Vector2(0.2f, -1);
            }
            else
            {
                downDirection = new Vector2(-0.2f, -1);
            }

            collision = checkCollision(new Ray2D(
                new Vector2(rayDown.position.x, rayDown.position.y),
                downDirection), rayLengthDown);
            collisionDown = bool.Parse(collision["enable"].ToString());
            distanceDown = float.Parse(collision["distance"].ToString());
            downCollider = collision["collider"] as Collider2D;
        }

        if (rayUp)
        {
            collision = checkCollision(new Ray2D(
                new Vector2(rayUp.position.x, rayUp.position.y),
                upVector), rayLengthUp);
            collisionUp = bool.Parse(collision["enable"].ToString());
            distanceUp = float.Parse(collision["distance"].ToString());
            upCollider = collision["collider"] as Collider2D;
        }

        if (rayDownBody)
        {
            collision = checkCollision(new Ray2D(
                new Vector2(rayDownBody.position.x, rayDownBody.position.y),
                downBodyVector), rayLengthDownBody);
            collisionDownBody = bool.Parse(collision["enable"].ToString());
            distanceDownBody = float.Parse(collision["distance"].ToString());
            downBodyCollider = collision["collider"] as Collider2D;
        }
    }

    /// <summary>
    /// Physics2D.Raycast returns only the first hit. If that first hit is on this object itself, or
    /// is tagged hiddenCollider or stopTrigger, the probe reports no hit, even when another
    /// collider lies behind it.
    /// </summary>
    Hashtable checkCollision(Ray2D ray, float distance)
    {
        Hashtable returnHash = new Hashtable();
        // The extra 0.001 lets a surface lying exactly at the ray length still count as a hit.
        RaycastHit2D hit = Physics2D.Raycast(ray.origin,
            ray.direction, distance + 0.001f, layerMask);

        if (hit != null && hit.collider != null && hit.collider.gameObject != gameObject &&
            hit.collider.gameObject.tag != "hiddenCollider" &&
            hit.collider.gameObject.tag != "stopTrigger")
        {
            returnHash["distance"] = hit.distance;
            returnHash["enable"] = true;
            returnHash["collider"] = hit.collider;
            return returnHash;
        }

        returnHash["distance"] = -1;
        returnHash["enable"] = false;
        returnHash["collider"] = null;
        return returnHash;
    }

    /// <summary>
    /// The forward, step and eyes lines run flat along x. The down line ends at a fixed 0.2
    /// sideways offset and rayLengthDown below its start.
    /// </summary>
    private void drawRaycast()
    {
        if (rayForward)
        {
            Debug.DrawLine(rayForward.position,
                new Vector3(rayForward.position.x + debugForwardVectorLen, rayForward.position.y, rayForward.position.z),
                Color.red);
        }

        if (rayStep)
        {
            Debug.DrawLine(rayStep.position,
                new Vector3(rayStep.position.x + debugStepVectorLen, rayStep.position.y, rayStep.position.z), Color.red);
        }

        if (rayEyes)
        {
            Debug.DrawLine(rayEyes.position,
                new Vector3(rayEyes.position.x + debugEyesVectorLen, rayEyes.position.y, rayEyes.position.z),
                Color.red);
        }

        if (rayDown)
        {
            float xOffset;
            if (direction == "right")
            {
                xOffset = 0.2f;
            }
            else
            {
                xOffset = -0.2f;
            }

            Debug.DrawLine(rayDown.position,
                new Vector3(rayDown.position.x + xOffset, rayDown.position.y - rayLengthDown, rayDown.position.z),
                Color.red);
        }

        if (rayUp)
        {
            Debug.DrawLine(rayUp.position,
                new Vector3(rayUp.position.x, rayUp.position.y + rayLengthUp, rayUp.position.z), Color.red);
        }

        if (rayDownBody)
        {
            Debug.DrawLine(rayDownBody.position,
                new Vector3(rayDownBody.position.x, rayDownBody.position.y - rayLengthDownBody, rayDownBody.position.z),
                Color.red);
        }
    }
}
