/*
 * Places a collectible star on a random free grid cell and awards its value once when a vehicle
 * touches it. setPosition picks a cell, raycasts at its centre and retries while a vehicle
 * trigger, a star or a star trigger is there. When a star caused the block it tries a new random
 * cell; otherwise it tries the cell one row up. A collected star hides its image until reanimate
 * shows it again at a fresh position after a random delay.
 */
using UnityEngine;

public class Star : MonoBehaviour {
	
	public int value;
	public ParticleSystem explosionParticle;
	public ParticleSystem reanimationParticle;
	
	public AudioSource reanimSound;
	
	public GameObject image;
	public CircleCollider2D coll;
	
	SpriteRenderer renderer;
	
	bool enable = true;
	
	Grid grid;
	
	Vector2 gridSize;
	Vector2 halfGridSize;
	
	Vector2 firstGridID;
	
	int minX = 4;
	int maxX = 194;
	int minY = 1;
	int maxY = 114;
	
	bool hitStar = false;
	
	Vector3 position;
	
	void Awake(){
		gridSize = new Vector2(Main.gridWidth,Main.gridWidth);
		halfGridSize = new Vector2(gridSize.x*0.5f, gridSize.y*0.5f);
		
		renderer = image.GetComponent<SpriteRenderer>();
	}
	
	public void init(Grid gr, int i){
		name = "Star_"+i;
		grid = gr;
		
		// A y of -100 means there is no previous cell, which makes setPosition choose a random
		// one.
		firstGridID = new Vector2(-100, -100);
		hitStar = false;
		
		setPosition(); 
		transform.position = position;
	}
	
	void setPosition(){
	
		bool clear = true;
		
		
		int x=0;
		int y=0;
		
		
		// The integer Random.Range overloads exclude the upper end, so x stays below
		// starBounds.max.x and y stays below enableRows.
		if(firstGridID.y<=-50||hitStar){
			x = Random.Range((int)grid.starBounds.min.x, (int)grid.starBounds.max.x);
			y = Random.Range((int)grid.starBounds.min.y, grid.enableRows);
		}else{
			// Same column, next row up, e.g. a blocked (12, 5) tries (12, 6).
			x = (int)firstGridID.x;
			y = (int)firstGridID.y+1;
		}
		
		firstGridID = new Vector2(x,y);
		
		
		// Cell centre in world units: with gridWidth 2, cell (3, 4) maps to (7, 9).
		float posX = x*gridSize.x+halfGridSize.x;
		float posY = y*gridSize.y+halfGridSize.y;
		
		Vector3 newPosition = new Vector3(posX, posY, 0);
		
		Ray2D ray = new Ray2D(new Vector2(newPosition.x, newPosition.y), Vector3.forward);
			
		RaycastHit2D[] hits = Physics2D.RaycastAll(ray.origin, ray.direction);
			
		foreach (RaycastHit2D hit in hits) {
				
			Collider2D hitCollider = hit.collider;
			// Blockers are objects named vehicleTrigger or tagged Star or starTrigger; other
			// colliders do not prevent placement.
			if(hitCollider.transform.name=="vehicleTrigger"||hitCollider.transform.tag=="Star"||hitCollider.transform.tag=="starTrigger"){
				clear = false;
				if(hitCollider.transform.tag=="Star"){
					hitStar = true;
				}
				if(hitCollider.transform.tag=="starTrigger"){
					hitStar = false;
				}
			}
		}
		// Recurses until a clear cell is found; position is assigned only on success.
		if(!clear){
			setPosition();
		}else{
			position = newPosition;
		}
		
		
		
	}
	
	public void setTriggerEvent(){
		// The collider stays enabled here, so the enable flag in OnTriggerEnter2D is what prevents
		// a second award.
		StarCounter.countStars(value, false);
		explosionParticle.Play();
		image.SetActive(false);
		SoundFX.playSound("stars");
		grid.countStars();
	}
	public void reset(){
		enable = true;
		image.SetActive(true);
	}
	
	public void deleteItem(){
		LeanTween.cancel(gameObject);
		Destroy(gameObject);
	}
	
	public void reanimate(){
		// Each star waits its own random delay of 0 to 2.5 s before showItem runs.
		float delay = Random.Range(0f, 2.5f);
		LeanTween.delayedCall(gameObject,delay,showItem);
	}
	
	public void showItem(){
		enable = true;
		// Clearing firstGridID forces a fresh random cell instead of the cell one row above the
		// old spot.
		firstGridID = new Vector2(-100, -100);
		setPosition(); 
		transform.position = position;
		reanimationParticle.Play();
		image.SetActive(true);
		image.transform.localScale = new Vector3(0,0,0);
		iTween.ScaleTo(image, iTween.Hash("x",1, "y",1, "z",1, "easeType", iTween.EaseType.easeOutElastic, "time", 0.8f));
		reanimSound.Play();
	}
	
	public void toggleAvailability(bool enable){
	
		coll.enabled = enable;
		
		if(enable){
			renderer.color = new Color32(255,255,255,255);
		}else{
			// Unavailable stars lose their collider and drop to alpha 90 of 255.
			renderer.color = new Color32(255,255,255,90);
		}
		
	}
	
	
	void OnTriggerEnter2D(Collider2D coll){
	
		// A star is collected only while no tool is enabled and no vehicle is being touched, and
		// only by colliders carrying VehicleBase or VehicleTrigger.
		if(!TouchManager.toolEnable&&!TouchManager.touchVehicle){
			VehicleBase vehicle = coll.transform.GetComponent<VehicleBase>();
			VehicleTrigger vehicleTrigger = coll.transform.GetComponent<VehicleTrigger>();
		
			if(vehicle||vehicleTrigger){
				if(enable){
					
					setTriggerEvent();
					
					enable=false;
				}
				
			}
		}
	}
}
