/*
 * Component holding a ToolPanel reference; its mouse-down handler does nothing.
 */
using UnityEngine;

public class ColliderButton : MonoBehaviour {
    public ToolPanel toolPanel;

    void OnMouseDown() {
    }
}
