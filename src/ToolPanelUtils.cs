/*
 * Static helpers that find and settle overlaps between placed items by casting 2D rays from a set
 * of probe transforms. Each overlap routine casts Physics2D.RaycastAll at every probe position. It
 * considers only hits whose ColliderItem shares a category (COLLIDER, FX, BG or DECO) with the
 * active item, and whose tag is not in that item's protectedItems. dectectOvelays sets delete
 * flags on overlapped items and records them in the shared static overLays list. overwriteItem and
 * replaceItem delete hits that carry that flag, so the flagging pass must run first for those
 * deletions to happen. The other helpers erase the item under a point, create items by name and
 * spawn a build particle.
 */
using System.Collections.Generic;
using UnityEngine;


public class ToolPanelUtils:MonoBehaviour 
{

	/// <summary>
	/// Holds the items currently flagged by dectectOvelays; it is static, so every caller shares it
	/// and it persists between calls.
	/// </summary>
	static List<ColliderItem> overLays = new List<ColliderItem>();

	static ColliderItem lastOverLayer;
	public static GameObject lastParticle;
	


	/// <summary>
	/// Goes backwards so that each removal does not shift indices still to be visited; every item
	/// has its flag cleared with a null owner.
	/// </summary>
	static void resetOverlays()
	{
		for(int i = overLays.Count - 1; i >= 0; i--)
		{
			ColliderItem itemRef = overLays[i];
			itemRef.setDeleteFlag(false, null);

			if(overLays.Contains(itemRef))
				overLays.Remove(itemRef);
		}
	}


	public static void removeFromOverlays(ColliderItem colliderItem)
	{
		if(overLays.Contains(colliderItem))
			overLays.Remove(colliderItem);
	}


	/// <summary>
	/// Clears all earlier flags first, so the result reflects only the current probe positions.
	/// </summary>
	public static void dectectOvelays(List<Transform> rayList, Transform preview, ColliderItem activeItem)
	{
		resetOverlays();


		for(int i = 0; i < rayList.Count; i++)
		{
			Transform rayCastPos = rayList[i];
			Ray2D ray = new Ray2D(new Vector2(rayCastPos.position.x, rayCastPos.position.y), Vector3.forward);
			RaycastHit2D[] hit = Physics2D.RaycastAll(ray.origin, ray.direction);

			foreach(RaycastHit2D h in hit)
			{
				if(h && h.collider && h.collider.gameObject)
				{
					ColliderItem colliderItem = h.collider.transform.GetComponent<ColliderItem>();
					if(colliderItem && colliderItem != activeItem)
					{
						// Two items conflict only if they share at least one category flag; for
						// example, a DECO-only item never conflicts with a COLLIDER-only item.
						if((colliderItem.COLLIDER && activeItem.COLLIDER) ||
						   (colliderItem.FX && activeItem.FX) ||
						   (colliderItem.BG && activeItem.BG) ||
						   (colliderItem.DECO && activeItem.DECO))
						{
							bool deletableItem = true;
							// An empty protectedItems list makes every same-category hit deletable
							// without looking up tags.
							if(activeItem.protectedItems.Count > 0)
								deletableItem = getDeletableItem(colliderItem.tag, activeItem);
							
							if(deletableItem)
							{
								// Inside the screen, the hit is flagged and tracked, and a block
								// item also flags itself. Outside the screen, the hit is unflagged
								// and dropped from the list.
								if(activeItem.isInsideSreen)
								{
									if(activeItem.block)
										activeItem.setDeleteFlag(true, activeItem);
									
									colliderItem.setDeleteFlag(true, activeItem);
									
									if(!overLays.Contains(colliderItem))
										overLays.Add(colliderItem);
								}
								else
								{
									colliderItem.setDeleteFlag(false, activeItem);
									
									if(overLays.Contains(colliderItem))
										overLays.Remove(colliderItem);
								}
								
							}
							else
							{
								// A protected hit flags the active item itself instead, and the
								// return value of setDeleteFlag decides whether it is tracked.
								bool flagged =  activeItem.setDeleteFlag(true, activeItem);
							
								if(flagged)
								{
									if(!overLays.Contains(activeItem))
										overLays.Add(activeItem);
								}
								else if(overLays.Contains(activeItem))
									overLays.Remove(activeItem);
							}
							
						}
					}
				}
			}
		}


		// Neighbour blocks are detected again after flagging; a recorded firstBottomNeighbor is
		// set to lane once and then cleared, so it is not applied again.
		if(activeItem.block)
		{
			activeItem.block.dectectNeighborBlock();
		
			if(activeItem.firstBottomNeighbor)
			{
				activeItem.firstBottomNeighbor.block.setState(Block.State.lane);
				activeItem.firstBottomNeighbor = null;
			}
		}

		if(activeItem.blockCover)
			activeItem.blockCover.dectectNeighborBlock();


	}



	public static bool overwriteItem(List<Transform> rayList, ColliderItem activeItem, 
	                                    bool finalInsert, bool dragging)
	{
		bool isFree = true;


		for(int i = 0; i < rayList.Count; i++)
		{
			Transform rayCastPos = rayList[i];
			Ray2D ray = new Ray2D(new Vector2(rayCastPos.position.x, rayCastPos.position.y), Vector3.forward);
			RaycastHit2D[] hit = Physics2D.RaycastAll(ray.origin, ray.direction);

			foreach(RaycastHit2D h in hit)
			{
				if(h && h.collider && h.collider.gameObject)
				{
					ColliderItem colliderItem = h.collider.transform.GetComponent<ColliderItem>();
					if(colliderItem && colliderItem != activeItem)
					{
						if((colliderItem.COLLIDER && activeItem.COLLIDER) ||
						   (colliderItem.FX && activeItem.FX) ||
						   (colliderItem.BG && activeItem.BG) ||
						   (colliderItem.DECO && activeItem.DECO))
						{
							bool deletableItem = true;
							if(activeItem.protectedItems.Count > 0)
								deletableItem = getDeletableItem(colliderItem.tag, activeItem);
							
							// && binds tighter than ||, so this reads as (deletableItem &&
							// dragging) || both DECO. Two DECO items take this branch even when
							// the hit is protected or nothing is being dragged.
							if(deletableItem && dragging || (colliderItem.DECO && activeItem.DECO))
							{
								// Passes only when both items are FX or neither is.
								if( (!colliderItem.FX && !activeItem.FX) ||
								   (activeItem.FX && colliderItem.FX))
								{
									// A stamp deletes only on finalInsert, while a non-stamp item
									// deletes on every pass.
									if(!activeItem.isStamp || finalInsert)
									{
										// Two blocks replace each other only when they share a
										// gridID, whatever their flags; other pairs need the
										// deleteFlag set by dectectOvelays.
										if(activeItem.block && colliderItem.block)
										{	
											if(activeItem.gridID == colliderItem.gridID)
												colliderItem.deleteItem();
										}
										else if(colliderItem.deleteFlag)
											colliderItem.deleteItem();
									}
									isFree = true;
								}
								
							}
							else
							{
								// A later hit that takes the overwrite branch sets isFree back to
								// true, so the last relevant hit decides the result.
								if(colliderItem.deleteFlag)
									isFree = false;
							}
						}
					}
				}
			}
		}

		return isFree;
	}



	/// <summary>
	/// Follows the same filters as overwriteItem but has no dragging or stamp conditions. Every
	/// deletion spawns a build particle at the deleted item's local position in its parent. A
	/// protected hit or an FX mismatch sets isFree to false, and a later deletion sets it true
	/// again.
	/// </summary>
	public static bool replaceItem(ColliderItem targetItem, List<Transform> rayList)
	{
		bool isFree = true;
		
		for(int i = 0; i < rayList.Count; i++)
		{
			Transform rayCastPos = rayList[i];
			Ray2D ray = new Ray2D(new Vector2(rayCastPos.position.x, rayCastPos.position.y), Vector3.forward);
			RaycastHit2D[] hit = Physics2D.RaycastAll(ray.origin, ray.direction);
			
			foreach(RaycastHit2D h in hit)
			{
				if(h && h.collider && h.collider.gameObject)
				{
					ColliderItem colliderItem = h.collider.transform.GetComponent<ColliderItem>();
					if(colliderItem && colliderItem != targetItem)
					{
						if((colliderItem.COLLIDER && targetItem.COLLIDER) ||
						   (colliderItem.FX && targetItem.FX) ||
						   (colliderItem.BG && targetItem.BG) ||
						   (colliderItem.DECO && targetItem.DECO))
						{
							bool deletableItem = true;
							if(targetItem.protectedItems.Count > 0)
								deletableItem = getDeletableItem(colliderItem.tag, targetItem);
							
							if(deletableItem)
							{
								if((!colliderItem.FX && !targetItem.FX) ||
								   (targetItem.FX && colliderItem.FX))
								{
									if(targetItem.block && colliderItem.block)
									{
										
										if(targetItem.gridID == colliderItem.gridID)
										{
											colliderItem.deleteItem();
											addParticle(colliderItem.transform.parent.transform, 
											            colliderItem.transform.localPosition);
											
											isFree = true;
										}
									}
									else if(colliderItem.deleteFlag)
									{
										colliderItem.deleteItem();
										addParticle(colliderItem.transform.parent.transform, 
										            colliderItem.transform.localPosition);
										
										isFree = true;
									}
									
								}
								else
									isFree = false;
							}
							else
								isFree = false;
							
						}
					}
				}
			}
		}
		
		return isFree;
	}




	/// <summary>
	/// Ignores categories and checks only protected tags, so an empty protectedItems list always
	/// gives true.
	/// </summary>
	public static bool checkPosition(ColliderItem targetItem, List<Transform> rayList)
	{
		bool noItem = true;
		
		for(int i = 0; i < rayList.Count; i++)
		{
			Transform rayCastPos = rayList[i];
			Ray2D ray = new Ray2D(new Vector2(rayCastPos.position.x, rayCastPos.position.y), Vector3.forward);
			RaycastHit2D[] hit = Physics2D.RaycastAll(ray.origin, ray.direction);
			
			foreach(RaycastHit2D h in hit)
			{
				if(h && h.collider && h.collider.gameObject)
				{
					ColliderItem colliderItem = h.collider.transform.GetComponent<ColliderItem>();
					if(colliderItem && colliderItem != targetItem)
					{
							// A hit with a protected tag makes this false; no later hit undoes it.
							if(!getDeletableItem(colliderItem.tag, targetItem))
								noItem = false;
					}
				}
			}
		}
		
		return noItem;
	}

	/// <summary>
	/// Returns false if colliderTag matches the tag of any non-null entry in protectedItems, and
	/// true otherwise, including for an empty list.
	/// </summary>
	public static bool getDeletableItem(string colliderTag, ColliderItem activeItem)
	{
		for(int i = 0; i < activeItem.protectedItems.Count; i++)
		{
			if(activeItem.protectedItems[i])
			{
				string notToDeleteTag = activeItem.protectedItems[i].tag;
				
				if(notToDeleteTag == colliderTag)
					return false;
			}
		}
		
		return true;
	}



	/// <summary>
	/// Deletes at most one thing under pos and returns whether it did.
	/// </summary>
	public static bool eraseItem(Vector2 pos)
	{
		Ray2D ray = new Ray2D(new Vector2(pos.x, pos.y), Vector3.forward);
		RaycastHit2D[] hit = Physics2D.RaycastAll(ray.origin, ray.direction); 
		
		foreach(RaycastHit2D h in hit)
		{
			if(h && h.collider && h.collider.gameObject)
			{

				VehicleTrigger vehicleTrigger = h.collider.transform.GetComponent<VehicleTrigger>();
				// A vehicle is erased only while more than one exists; a hit on the last vehicle
				// falls through to the ColliderItem check.
				if(Vehicles.vehicles.Count > 1 && vehicleTrigger)
				{
					Vehicles.deleteVehicle(vehicleTrigger.wheelVehicle);
					return true;
				}


				ColliderItem collider = h.collider.transform.GetComponent<ColliderItem>();
				ColliderItem fxItem = null;
				ColliderItem pathItem = null;
				ColliderItem decoItem = null;
				ColliderItem bgItem = null;
				
				if(collider && collider.FX)
					fxItem = collider;
				if(collider && collider.COLLIDER)
					pathItem = collider;
				if(collider && collider.DECO)
					decoItem = collider;
				if(collider && collider.BG)
					bgItem = collider;
				
				
				if(fxItem)
					collider = fxItem;
				else if(decoItem)
					collider = decoItem;
				else if(pathItem)
					collider = pathItem;
				else if(bgItem)
					collider = bgItem;
				
				// The first hit that has a ColliderItem is deleted in RaycastAll order, whatever
				// its category flags, and the loop stops there.
				if(collider)
				{
					collider.deleteItem();
					
					return true;
				}
			}
		}
		
		return false;
	}
	


	/// <summary>
	/// Returns null when Instances.getItem gives nothing for the name. Otherwise it instantiates
	/// the object under itemHolder at local pos, names it itemName and registers it through
	/// addToGame.
	/// </summary>
	public static ColliderItem initColliderItem(Transform itemHolder, string itemName, Vector2 pos)
	{
		ColliderItem colliderItem = null;
		GameObject itemReference = Instances.getItem(itemName);
		
		if(itemReference)
		{        	
			GameObject newItem = Instantiate(itemReference);
			Destroy(itemReference);
			newItem.name = itemName;
			
			colliderItem = newItem.GetComponent<ColliderItem>();
			newItem.transform.SetParent(itemHolder);
			newItem.transform.localPosition = pos;
			colliderItem.addToGame();
		}
		
		return colliderItem;
	}

	
	/// <summary>
	/// Runs the same steps as initColliderItem.
	/// </summary>
	public static ColliderItem dragInColliderItem(Transform itemHolder, string itemName, Vector2 pos)
	{
		ColliderItem colliderItem = null;
		GameObject itemReference = Instances.getItem(itemName);
		
		if(itemReference)
		{        	
			GameObject newItem = Instantiate(itemReference);
			Destroy(itemReference);
			newItem.name = itemName;
			
			colliderItem = newItem.GetComponent<ColliderItem>();
			newItem.transform.SetParent(itemHolder);
			newItem.transform.localPosition = pos;
			colliderItem.addToGame();
		}
		
		return colliderItem;
	}




	/// <summary>
	/// lastParticle keeps the BuildParticle object even if it has no DisposableParticle; in that
	/// case init is not called.
	/// </summary>
	public static void addParticle(Transform itemHolder, Vector2 pos)
	{

		lastParticle = Instances.getItem("BuildParticle");
		if(lastParticle)
		{
			DisposableParticle particle = lastParticle.transform.GetComponent<DisposableParticle>();
			
			if(particle)
				particle.init(pos, itemHolder, true);
		}
	}




}
