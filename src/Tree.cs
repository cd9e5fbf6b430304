/// <summary>
/// Tree that shakes when a vehicle's trigger leaves it. It tweens to a lean angle of a quarter of
/// the horizontal speed, with the sign opposite to the x velocity, then back upright. Fast vehicles
/// also get a particle burst aimed by travel direction. Start sets the sprite's sorting order and
/// puts the shadow one below it.
/// </summary>
public class Tree : UnityEngine.MonoBehaviour {
    public UnityEngine.GameObject tree;
    public UnityEngine.ParticleSystem particle;
    public UnityEngine.SpriteRenderer image;
    public UnityEngine.SpriteRenderer shadow;
    private float startAngle;
    public int sortingOrder = 1;
    public bool animEnable = true;
    private void Start() {
        image.sortingOrder = sortingOrder;
        shadow.sortingOrder = sortingOrder - 1;
    }

    private void OnTriggerExit2D(UnityEngine.Collider2D coll) {
        if (!TouchManager.toolEnable && !TouchManager.touchVehicle) {
            VehicleTrigger vehicleTrigger = coll.transform.GetComponent<VehicleTrigger>();
            if (vehicleTrigger) {
                WheelVehicle wheelVehicle = vehicleTrigger.wheelVehicle;
                if (wheelVehicle) {
                    UnityEngine.Quaternion particleRotation = UnityEngine.Quaternion.Euler(0f, 90f, 90f);
                    float leanSign = -1f;
                    if (wheelVehicle.body.velocity.x < 0f) {
                        particleRotation = UnityEngine.Quaternion.Euler(0f, -90f, 90f);
                        leanSign = 1f;
                    }
                    particle.transform.rotation = particleRotation;
                    // Particles play only above 70 units per second horizontally, so a speed of 80
                    // qualifies and 60 does not.
                    if (UnityEngine.Mathf.Abs(wheelVehicle.body.velocity.x) > 70f) {
                        particle.Play();
                    }
                    // Example: an x velocity of 80 gives 80 / 4 = 20 with sign -1, so the tree
                    // rotates to -20 degrees; at -80 it rotates to +20.
                    startAngle = leanSign * (UnityEngine.Mathf.Abs(wheelVehicle.body.velocity.x) / 4f);
                    if (animEnable) {
                        shake();
                    }
                }
            }
        }
    }

    private void shake() {
        LeanTween.rotateZ(tree, startAngle, 0.45f).setEase(LeanTweenType.easeOutCubic).setDelay(0f).setOnComplete(
            () => {
                LeanTween.rotateZ(tree, 0f, 0.65f).setEase(LeanTweenType.easeOutCubic);
            });
    }
}
