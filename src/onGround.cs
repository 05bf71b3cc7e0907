/*
 * Decides each frame whether the object stands on ground by casting a ray down from 0.1 above its
 * position. A hit closer than 0.5 that passes the tag filters and faces upward sets hitGround. The
 * public hi copies hitGround at the start of Update and again in LateUpdate, where the static
 * teleUp forces it false; fallDamage, airResistance and Run read hi. The static gravity flag,
 * together with hi, switches rigidbody gravity, the LeftCollider object and the onLadder
 * component. UILabels found by name in Start display hi and numLastContacts.
 */
using UnityEngine;

[System.Serializable]
public class onGround : MonoBehaviour
{
    public bool limitTerrain;
    public string[] ExcludedTags;
	private bool hitGround;
    public bool hi;
	private int numLastContacts;
    public bool debugBehavior;
	private UILabel debugOnGroundGUI;	// interface value to display onGround status
    public string debugOnGroundGUIName = "OnGround_Value";	// Name of the interface GUI text object
    private UILabel debugContactsGUI;	// interface value to display contacts
    public string debugContactsGUIName = "Contacts_Value";	// Name of the interface GUI text object
    public onLadder script1;
    public GameObject colliderLeft;
    public bool cont = false;

    public static bool gravity = true;
	public static bool teleUp;

    public virtual void Start()
		{
			cont = false;
			hitGround = false;
			hi = false;
			
			colliderLeft = GameObject.FindGameObjectWithTag("LeftCollider");
	if (GameObject.Find(debugContactsGUIName)){
		debugContactsGUI = (UILabel) GameObject.Find(debugContactsGUIName).GetComponent(typeof(UILabel));
	} else {
		print("debugContactsGUI not found");
	}

	if (GameObject.Find(debugOnGroundGUIName)){
		debugOnGroundGUI = (UILabel) GameObject.Find(debugOnGroundGUIName).GetComponent(typeof(UILabel));
	} else {
		print("debugOnGroundGUI not found");
	}
}

    public virtual void Update()
		{
			hi = hitGround;
			
			
			
			RaycastHit hit;
			
	
			Vector3 position = transform.position;
			position.y = transform.position.y + .1f;
	
			// If the ray hits nothing, hitGround is cleared directly, without the excluded-tag
			// check that _OnCollisionExit applies.
			if (Physics.Raycast(position, -Vector3.up, out hit))
			{
				// A hit at 0.5 or more from the ray start, which is about 0.4 below the pivot,
				// counts as leaving the ground.
				if (!(hit.distance >= 0.5f))
				{
					// Called on every frame within range, so teleUp is reset while grounded; Stay
					// runs first so that the land sound plays only when ground that counts is found.
					_OnCollisionStay( hit);
					_OnCollisionEnter();
				}
				else
				{
					_OnCollisionExit( hit);
				}
				
				if (debugBehavior){
					print("Distance of ray hit: " + hit.distance);
				}
			}
			else
				hitGround = false;
			
				// Gravity goes off only when gravity is false and the object is grounded; that
				// branch also deactivates LeftCollider and disables onLadder. Every other case
				// turns gravity and onLadder back on but leaves LeftCollider as it was.
				if (!gravity && hi == true)
				{
                 gameObject.rigidbody.useGravity = false;
                 colliderLeft.SetActive(false);
				 script1 = (onLadder) GetComponent(typeof(onLadder));
			     script1.enabled = false;
				}
				else
				{
                 gameObject.rigidbody.useGravity = true;
				 script1 = (onLadder) GetComponent(typeof(onLadder));
			     script1.enabled = true;
				}
				
			
		}

    public virtual void LateUpdate()
		{
	if (debugOnGroundGUI){
			if (true == hi)
			{
				sGUI.setGUIText(debugOnGroundGUI,"true");
			}
			else
			{
				sGUI.setGUIText(debugOnGroundGUI,"false");
						
			}
	
		
		}
		
		// teleUp keeps hi false until _OnCollisionEnter clears it on a later frame with ground in
		// range.
		if (teleUp == true)
		{
			hi = false;
		} else {
			hi = hitGround;
				}
	
	if (debugContactsGUI){
		sGUI.setGUIText(debugContactsGUI, numLastContacts.ToString());
		
	}
}

    public virtual void _OnCollisionEnter()
    {
        teleUp = false;
		// hi still holds last frame's hitGround here, so this is the frame of landing.
		if (hitGround && !hi)
			playerSounds.landSound.Play();
		// Only a fast descent, below -2, is cut to zero on contact; slower downward motion is left
		// to physics.
		if (-2 > gameObject.rigidbody.velocity.y)
		{
			Vector3 velocity = gameObject.rigidbody.velocity;
			velocity.y = 0;
			gameObject.rigidbody.velocity = velocity;
		}
	}

    public virtual void _OnCollisionStay( RaycastHit other)
    {
        // With limitTerrain on, hits on objects not tagged Terrain are ignored and leave hitGround
        // unchanged.
        if (limitTerrain && !(other.collider.gameObject.tag == "Terrain"))
        {
            return;
        }
        if (0 < ExcludedTags.Length)
        {
            for (int tagCounter = 0; tagCounter < ExcludedTags.Length; tagCounter++)
            {
                string tag = ExcludedTags[tagCounter];
				if (tag == other.collider.gameObject.tag)
	            {
	                return;
	            }
            }
        }
        Rigidbody otherRigidbody = other.rigidbody;
        if (debugBehavior)
        {
            if (otherRigidbody != null)
            {
                print(gameObject.name + " hit " + otherRigidbody.name);
            }
            print("P: " + other.point);
            print("N: " + other.normal);
            Debug.DrawRay(other.point, other.normal, Color.white);
        }
        // Requires an upward-facing normal, so a vertical surface (normal y of 0) neither sets nor
        // clears hitGround.
        if ((other.normal.y > 0.1f))
        {
            if (debugBehavior)
            {
                print(gameObject.name + " just hit the ground.");
            }
            hitGround = true;


        }
    }

    public virtual void _OnCollisionExit( RaycastHit other)
    {
        if (0 < ExcludedTags.Length)
        {
            for (int tagCounter = 0; tagCounter < ExcludedTags.Length; tagCounter++)
            {
                string tag = ExcludedTags[tagCounter];
				if (tag == other.collider.gameObject.tag)
	            {
	                return;
	            }
            }
        }
        hitGround = false;

    }
}
