/*
 * Turns the height lost between leaving the ground and landing into damage or death through the
 * object's healthManager. While airborne, Update records the height once, with storeBool guarding
 * against re-recording, and the static teleUp forces a fresh record. On the first grounded frame
 * it compares the landing height against that record and calls FallDamage or FallKill. ToggleStore
 * lets other components set the guard directly.
 */
using UnityEngine;

[System.Serializable]
public class fallDamage : MonoBehaviour
{
    public float prevHeight;
    public float currHeight;
    public float limitHeight;
	public bool storeBool;
	public bool debugBehavior;
	
	public static bool teleUp;
	public damType fallDamType = damType.physical;

	public fallDamage()
{
	limitHeight = 6;
	storeBool = true;
	fallDamType = damType.physical;
}

    public virtual void Start()
{
	// Keeps limitHeight at least 1, so the damage tiers built from it stay positive and
	// increasing.
	if (1 > limitHeight){
		limitHeight = 1;
	}
}


    public virtual void Update()
{
	
	
	if ( ((onGround) gameObject.GetComponent(typeof(onGround))).hi)
	{
		if (storeBool == false)
		{
			storeBool = true;

			currHeight = gameObject.transform.position.y;

			if (debugBehavior){
				print(gameObject.name + ".fallDamage.Update():  landing, new current height: " + currHeight.ToString("f1"));
			}

			float fallDistance;
			float damage;
			
			// Only falls deeper than limitHeight count. For example, with limitHeight 6, falling
			// from 20 to 10 gives a distance of 10, which is under 12, so damage is 2.
			if (currHeight < (prevHeight - limitHeight))
			{
				fallDistance = prevHeight - currHeight;
				if (debugBehavior){
					print(gameObject.name + ".fallDamage.Update():  Fall Distance: " + fallDistance.ToString("f1"));
				}
				print(fallDistance);

				if (0 > fallDistance){
					fallDistance *= -1;
				}

				damage = 0;

				if (0 > fallDistance){
					damage = 0;
				} else if (limitHeight > fallDistance){
					damage = 1;
				} else if ((limitHeight * 2) > fallDistance){
					damage = 2;
				} else if ((limitHeight * 4) > fallDistance){
					damage = 4;
				} else {
					this.FallKill();
					return;
				}
				this.FallDamage(damage);
				
			}
		}

	} else	

		if ( storeBool || fallDamage.teleUp)
		{
			// Clearing storeBool makes this the only height captured until the next landing, so
			// any rise after this first airborne frame is not recorded.
			storeBool = false;
			fallDamage.teleUp = false;

			prevHeight = gameObject.transform.position.y;

			if (debugBehavior){
				print(gameObject.name + ".fallDamage.Update():  falling, new previous height: " + prevHeight.ToString("f1"));
			}
		}
}


    public virtual void FallDamage(float dam)
{
	if (debugBehavior){
		print(gameObject.name + ".fallDamage.FallDamage():  dealing damage: " + dam.ToString());
	}

	if ((0 < dam) && gameObject.GetComponent(typeof(healthManager))){
		((healthManager) gameObject.GetComponent(typeof(healthManager))).Damage(dam, 0f, this.fallDamType, null);
	}
}

    public virtual void FallKill()
{
	if (debugBehavior){
		print(gameObject.name + ".fallDamage.FallKill():  fell too far, killing.");
	}

	if (gameObject.GetComponent(typeof(healthManager))){
		((healthManager) gameObject.GetComponent(typeof(healthManager))).Die(this.fallDamType, null);
	}
}

    public virtual void ToggleStore(bool b)
{
	if (true == b){
		if (false == storeBool){
			storeBool = true;
		}
	} else {
		if (true == storeBool){
			storeBool = false;
		}
	}
}
}
