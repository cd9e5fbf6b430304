/// <summary>
/// Switches this object's SpriteRenderer between two named sorting layers. The renderer is found in
/// Start, so both setters depend on Start having run.
/// </summary>
public class SpriteLayerToggle : UnityEngine.MonoBehaviour {
    public string inactiveLayerName;
    public string activeLayerName;
    private UnityEngine.SpriteRenderer renderer;
    private void Start() {
        renderer = base.transform.GetComponent<UnityEngine.SpriteRenderer>();
    }

    public void setToActiveLayer() {
        renderer.sortingLayerName = activeLayerName;
    }

    public void setToInactiveLayer() {
        renderer.sortingLayerName = inactiveLayerName;
    }
}
