using UnityEngine;

/// <summary>
/// this script is used when dragging and droping item sprites into the grid
/// </summary>
public class GridItemUtils : MonoBehaviour {
	// a reference to the item tool panel
	public ToolPanel toolPanel;
	// the multiplier for level item
	// is changed when changing item direction
	// [0f,0f] is default for a vehicle or a single item
	[HideInInspector]
	public Vector2 multiplier = new Vector2(0f,0f);

	// the multiplied grid size
	[HideInInspector]
	public Vector2 gridSize;
	[HideInInspector]
	public Vector2 halfGridSize;

	// the grid ID
	[HideInInspector]
	public Vector2 gridID = new Vector2(0f,0f);
	[HideInInspector]
	public Vector2 lastGridID = new Vector2(0f,0f);

	// the preview position
	[HideInInspector]
	public Vector3 previewPos = new Vector3(0f,0f,0f);
	[HideInInspector]
	public Vector3 lastPos;

	[HideInInspector]
	public int moduloX;
	[HideInInspector]
	public int moduloY;

	// verlocity is used for smooth snap
	[HideInInspector]
	public Vector3 velocity = Vector3.zero;
	[HideInInspector]
	public float dampTime = 1f;

	public Box box;

	private float lastXPos;
	private float lastYPos;


	void Awake () {
		this.gridSize = new Vector2(Main.gridWidth, Main.gridWidth);
	}

	void Start() {
		this.box = this.transform.GetComponent<Box>();
	}

	/// <summary>
	/// checks if a grid item has real half width or heigt, on doubled grid size
	/// is used for setting the preview position correctly
	/// </summary>
	/// <param name="renderer">Renderer.</param>
	public void setModuol(SpriteRenderer renderer) {
		float localWidth = renderer.bounds.size.x / this.gridSize.x;
		int moduloX = (int)localWidth;
		this.moduloX = moduloX % 2;
		
		float localHeight = renderer.bounds.size.y / this.gridSize.y;
		int moduloY = (int)localHeight;
		this.moduloY = moduloY % 2;
		

	}


	/// <summary>
	/// Sets the grid ID
	/// </summary>
	/// <param name="touchPos">Touch position.</param>
	public void setGridID(Vector3 touchPos) {
		// grid size
		Vector2 gridSize = new Vector2(Main.gridWidth, Main.gridWidth);
		Vector2 multi = new Vector2(1/gridSize.x, 1/gridSize.y);
		// get gridID
		float touchX = touchPos.x;
		float touchY = touchPos.y;
		
		float gridX = touchX * multi.x;
		float gridY = touchY * multi.y;
		
		// The int cast truncates toward zero, so -0.5 would become 0. Y values from -1 to 0 are
		// mapped to row -1 below.
		this.gridID.x = (int)gridX;
		this.gridID.y = (int)gridY;
		
		if(gridY <= 0f && gridY >= -1f)
			this.gridID.y = -1;

		// avoid big grid jumpts on touch begins
		if(lastGridID.x < -10) {
			lastGridID = this.gridID;
		}
	} 
	
	/// <summary>
	/// Sets the grid multiplier
	/// </summary>
	/// <param name="colliderItem">Collider item.</param>
	public void setProps(ColliderItem colliderItem) {

		// set grid props
		if(colliderItem) {
			this.box = colliderItem.GetComponent<Box>();
			float mX = colliderItem.gridMultiplier.x;
			float mY = colliderItem.gridMultiplier.y;

			// The cell size scales with the item's gridMultiplier, and multiplier holds its
			// reciprocal.
			this.gridSize = new Vector2(Main.gridWidth * mX, Main.gridWidth * mY);
			this.halfGridSize = new Vector2(gridSize.x * 0.5f, gridSize.y * 0.5f);
			
			this.multiplier.x = 1f/gridSize.x;
			this.multiplier.y = 1f/gridSize.y;
		}
	}


	/// <summary>
	/// Sets the preview position.
	/// </summary>
	/// <param name="touchPos">Touch position.</param>
	public void setPreviewPosition(ColliderItem colliderItem, Vector3 touchPos) {

		// set grid size
		this.setProps(colliderItem);
		
		// calculate the preview position
		//
		float touchX = touchPos.x;
		float touchY = touchPos.y;
		
		float gridX = touchX * this.multiplier.x;
		float gridY = touchY * this.multiplier.y;
		
		Vector2 rasterPos = new Vector2((int)gridX, (int)gridY);
		
		float posX = 0;
		float posY = 0;
		
		float x = rasterPos.x * gridSize.x;
		float y = rasterPos.y * gridSize.y;

		float localGridX = Mathf.Abs((touchPos.x * multiplier.x) - rasterPos.x);
		float localGridY = Mathf.Abs((touchPos.y * multiplier.y) - rasterPos.y);
		
		// Example with gridSize 10 and touch x 27: raster 2, local 0.7, so posX = 30 - 5 *
		// moduloX. That is 25 for odd widths and 30 for even ones.
		if(localGridX >= 0.5f) {
			// Negative touch coordinates leave posX or posY at 0.
			if(touchPos.x >= 0)
				posX = x + gridSize.x - (halfGridSize.x * moduloX);
		}
		else {
			if(touchPos.x >= 0)
				posX = x + (halfGridSize.x * moduloX);
		}
		
		if(localGridY >= 0.5f) {
			if(touchPos.y >= 0)
			posY = y + gridSize.y - (halfGridSize.y * moduloY);
		}
		else {
			if(touchPos.y >= 0)
			posY = y + (halfGridSize.y * moduloY);
		}

		// play sound effect if grid position has changed
		if(posX != this.previewPos.x || posY != this.previewPos.y) {
			SoundFX.playSound("editor_move");
		}

		// set to ground when touchY is under zero
		if(posY <= 0) {
			posY =  Utils.getTouchPos(Input.mousePosition).y;
		}


		// for direct string the position is always fist added slot
		if(this.box)  {
			posX = Utils.getTouchPos(Input.mousePosition).x;
			posY = Utils.getTouchPos(Input.mousePosition).y;
		}



		// snap back from item width when grid border on x is reached
		float totalWidth = (colliderItem.itemGridWidth -1) * gridSize.x;
		float totalHeight = (colliderItem.itemGridHeight -1) * gridSize.y;

		if(posX - totalWidth > Main.cameraController.leftBorder.position.x) {
			if(posX + totalWidth < Main.cameraController.rightBorder.position.x) {
				lastXPos = posX;
			}
			else {
				posX = lastXPos;
			}
		}
		else {
			posX = lastXPos;
		}

		// snap back from item height when grid border on y is reached
		if(posY + totalHeight < Main.cameraController.topBorder.position.y) {
			lastYPos = posY;
		}
		else {
			posY = lastYPos;
		}
		
		
		this.previewPos = new Vector3(posX, posY, 0f);
	}
}
