using UnityEngine;
using System.Collections;

[System.Serializable]

/// <summary>
/// Teleport the target GameObject some local up distance from the position of the projectile
/// </summary>
public class projectileEnemyTeleportUp : projectile
{
public Vector3 teleportOffset = new Vector3(0,15,0);
public float teleportDelay = 0.1f;

private float gateSpeed = 5;
//Teleports still running; the last one to end removes this component
private int teleports;

/// <summary>
/// List of tags of terrain which the entity should land on
/// </summary>
public string[] includedTerrainTags;



//This functions is called when another GameObject uses this projectile.
public override void OnInclude (GameObject entity)
{
    // The flag is only cleared when the entity has CanBeTeleported and it is currently true;
    // entities without the component are always teleported.
    bool teleportable = true;
	
	if(debugBehavior) print(gameObject.name + ".projectileEnemyTeleportUp.OnInclude");
    
    if(entity.GetComponent(typeof(CanBeTeleported)))
    {
        if(teleportable == ((CanBeTeleported)entity.GetComponent(typeof(CanBeTeleported))).GetCanBeTeleported())
        {
            // Clearing the flag before the coroutine starts keeps a second hit during the delay
            // from starting another teleport.
            if(entity.GetComponent(typeof(CanBeTeleported)))    ((CanBeTeleported)entity.GetComponent(typeof(CanBeTeleported))).SetCanBeTeleported(false);
            StartCoroutine(TeleportEntity(entity, gameObject.transform.position + teleportOffset));
        }
    }
    
    //otherwise just teleport
    else StartCoroutine(TeleportEntity(entity, gameObject.transform.position + teleportOffset));
}

public virtual IEnumerator TeleportEntity(GameObject obj, Vector3 destination)
{		
	if(!obj)
	{
		// A destroyed or missing target ends the coroutine before anything is stored or changed.
		yield break;
	}
	
	teleports++;
	//These store the original scale of the entity, its direction, radius and depth, one set per teleport
	Vector3 gateScale;
	bool gateFaceLeft;
	float bubbleRadius;
	float zPos;
	
	//Check for teleBubble component
	if(obj.GetComponent(typeof(teleBubble)))	bubbleRadius = ((teleBubble)obj.GetComponent(typeof(teleBubble))).radius;
	else	bubbleRadius = 2.0f;
	
	//Check for animManager component
	if(obj.GetComponent(typeof(animManager)))
	{
		//Get the facing boolean
		gateFaceLeft = ((animManager)obj.GetComponent(typeof(animManager))).GetDirB();
		
		//Get the correct scale based on the direction
		if(gateFaceLeft)	gateScale = animManager.leftScale;
		else	gateScale = animManager.rightScale;
	}
	
	//otherwise set it to false and store the current scale
	else
	{
		gateFaceLeft = false;
		// Copies the current scale so it can be restored after the scale is zeroed.
		gateScale = new Vector3(obj.transform.localScale.x, obj.transform.localScale.y, obj.transform.localScale.z);
	}
	
	// Z is kept from the entity, so only destination.x and destination.y are used.
	zPos = obj.transform.position.z;
	
	//Detarget
	obj.transform.localScale = new Vector3(0, 0, 0);	
	
	//Wait
	yield return new WaitForSeconds(teleportDelay);
	
	//Raycast up from the projectile, if we find terrain above, make the gate appear below the terrain
	Vector3 rayOrigin = gameObject.transform.position;
	Vector3 dir = new Vector3(0, 1, 0);

	RaycastHit hit = new RaycastHit();
	
	// The ray only reaches as far as teleportOffset.y, so terrain beyond the offset height leaves
	// destination unchanged.
	if (Physics.Raycast(rayOrigin, dir, out hit, teleportOffset.y))
	{
		//Check if the ray hits anything that is in our list of included terrain tags
		foreach(string terrainTag in includedTerrainTags)
		{
			// Every tag is compared and destination.y is set on a match, placing the entity
			// bubbleRadius below the hit object's pivot, e.g. pivot y 20 and radius 2 gives y 18.
			if(terrainTag == hit.transform.gameObject.tag)	destination.y = hit.transform.gameObject.transform.position.y - bubbleRadius;
		}
	}
	
	//Activate it, unless it was destroyed while waiting
		if(!obj) { if(--teleports == 0) Destroy(this); yield break; }
		obj.SetActive(true);
	//Retarget
		obj.transform.position = new Vector3(destination.x, destination.y, zPos);
	
	//Activated up-telporting on enemies (for cases when they might be subjected very briefly to instant-death upon teleportation)
	    //these two props allow the entities to renter the teleporter after the teleporter reactivation delay most likely.
		
	fallDamage.teleUp = true;
    // These are static flags shared by all entities, not set on this obj.
    onGround.teleUp = true;
		
	//Scale the object if it has scaleOnTeleport, otherwise target instantly
	if(obj.GetComponent(typeof(scaleOnTeleport)))
	{
		((scaleOnTeleport)obj.GetComponent(typeof(scaleOnTeleport))).SetTargetScale(gateScale);
		((scaleOnTeleport)obj.GetComponent(typeof(scaleOnTeleport))).SetScaleSpeed(gateSpeed);
		((scaleOnTeleport)obj.GetComponent(typeof(scaleOnTeleport))).StartScaling();
	}
	else	obj.transform.localScale = gateScale;
	
	//Face the gate only if it has animManager
	if(obj.GetComponent(typeof(animManager)))
	{
		//Face the direction which we stored, otherwise default to right
		if(gateFaceLeft)	((animManager)obj.GetComponent(typeof(animManager))).face(directions.left);
		else	((animManager)obj.GetComponent(typeof(animManager))).face(directions.right);
		
	((animManager)obj.GetComponent(typeof(animManager))).CheckFace();	
	}
	
	//set direction
	if(obj.GetComponent(typeof(aiState_base))) ((aiState_base)obj.GetComponent(typeof(aiState_base))).SetDirection(gateFaceLeft);
	
	//Set the onGround property of the gate to false
	if(obj.GetComponent(typeof(onGround)))    ((onGround)obj.GetComponent(typeof(onGround))).hi = false;
	
	if(obj.GetComponent(typeof(fallDamage)))    ((fallDamage)obj.GetComponent(typeof(fallDamage))).ToggleStore(true);
	
	
	// Only this component is removed, not the projectile GameObject, and only once no other
	// teleport is running, as removing it stops them; nothing in TeleportEntity runs again on it.
	if(--teleports == 0) Destroy(this);
}
}
