/// <summary>
/// Breakable item that shatters on a hard collision. When either axis of the relative velocity
/// exceeds 8, it disables its collider, removes itself from the grid, hides its image, and plays
/// particles and a sound. One second later it destroys its GameObject. Collisions are ignored while
/// a tool is in use or a vehicle is being touched.
/// </summary>
public class Ming : UnityEngine.MonoBehaviour {
    public ColliderItem colliderItem;
    public UnityEngine.Collider2D itemCollider;
    public UnityEngine.ParticleSystem particle;
    public UnityEngine.GameObject image;
    private UnityEngine.Vector3 lastPos;
    private void Awake() {
        lastPos = base.transform.position;
    }

    private void OnCollisionEnter2D(UnityEngine.Collision2D coll) {
        if (!TouchManager.toolEnable && !TouchManager.touchVehicle) {
            bool hardHit = false;
            lastPos = base.transform.position;
            // Either component alone is enough: a relative velocity of (3, -9) counts as hard,
            // while (8, 8) does not.
            if (UnityEngine.Mathf.Abs(coll.relativeVelocity.x) > 8f || UnityEngine.Mathf.Abs(coll.relativeVelocity.y) > 8f) {
                hardHit = true;
            }
            WheelVehicle vehicle = coll.transform.GetComponent<WheelVehicle>();
            ColliderController controller = coll.transform.GetComponent<ColliderController>();
            if (controller) {
                vehicle = controller.scope.scope;
            }
            if (hardHit) {
                playAnimation();
            }
        }
    }

    private void playAnimation() {
        // Disabling the collider first stops further collisions from starting the break again
        // during the one-second delay.
        itemCollider.enabled = false;
        Main.grid.removeItem(colliderItem);
        image.SetActive(false);
        particle.Play();
        LeanTween.delayedCall(base.gameObject, 1f, destroyItem);
        SoundFX.playSound("ming");
    }

    private void destroyItem() {
        UnityEngine.Object.Destroy(base.gameObject);
    }
}
