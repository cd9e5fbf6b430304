/*
 * Moves a sprite between its original sorting layer and a drag layer, and fades it to flag
 * deletion, restoring the layer and color that Awake stored.
 */
using UnityEngine;

/// <summary>
/// this script handles alpha._layer and sorting layer
/// </summary>
public class ItemRenderer : MonoBehaviour {
	
	[HideInInspector]
	public string defaultLayerName;
	public string dragLayerName = "dragLayer";
	
	[HideInInspector]
	public SpriteRenderer renderer;
	
	[HideInInspector]
	public Color32 defaultColor;

	// only be set for tunnel pcies, because they have different colors
	public Tunnel tunnel;

	void Awake () {
		this.renderer = this.transform.GetComponent<SpriteRenderer>();
		this.defaultLayerName = renderer.sortingLayerName;
		this.defaultColor = renderer.color;

		// Tunnel pieces use the current tunnel color theme as their default color rather than the
		// sprite's own color.
		if(tunnel) {
			defaultColor = TunnelSystem.getColorTheme(TunnelSystem.currentID);
		}
		
	}


	public void setToDragLayer() {
		if(this.renderer) {
			this.renderer.sortingLayerName = this.dragLayerName;
		}
	}


	public void setToDefaultLayer() {
		
		if(this.renderer) {
			this.renderer.sortingLayerName = this.defaultLayerName;
		}
	}

	
	/// <summary>
	/// Deletion lowers alpha to 75 of 255 and keeps the RGB values; passing false restores the
	/// stored default color.
	/// </summary>
	public void setDeleteFlag(bool delete) {
		if(this.renderer) {
			Color32 color = this.defaultColor;
			
			// set flag
			if(delete)
				color = new Color32(this.defaultColor.r, this.defaultColor.g, this.defaultColor.b, 75);
			
			this.renderer.color = color;
		}
	}
}
