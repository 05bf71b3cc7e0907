/*
 * A projectile that damages Enemy- or Box-tagged objects through their healthManager on trigger
 * contact and then destroys itself. It also destroys itself on Terrain and ignores other tags.
 * When a projectileSource component reports a source, the damage is credited to it. Otherwise the
 * damage has no source and a LOGIC_RANGED_ATTACK scripting event is sent with this projectile.
 */
using System;
using UnityEngine;

[Serializable]
public class projectileSimple : MonoBehaviour
{
	public float damage;
	public float force;
	public damType damageType;

	/// <summary>
	/// Default damage is 1 and force is 10; inspector values replace them.
	/// </summary>
	public projectileSimple (){
		damage = 1;
		force = 10;
	}

	public void  Start (){
		
	}
	
	public void  Update (){
		
	}
	
	public void  OnTriggerEnter ( Collider other  ){
		if("Untagged" == other.gameObject.tag) {
		}
		else if("Enemy" == other.gameObject.tag || "Box" == other.gameObject.tag) {
			OnEnemyCollision(other.gameObject);
		}
		else if("Terrain" == other.gameObject.tag) {
			OnTerrainCollision(other.gameObject);
		}
		else {
			// Returning here leaves the projectile alive, as does the empty Untagged branch.
			return;
		}
	}
	
	public void  OnTriggerExit ( Collider other  ){
	}
	
	public void  OnEnemyCollision ( GameObject entity  ){
		if(entity){
			// A type of none becomes physical before damage is applied; other types pass through
			// as set.
			if (damageType == damType.none || damType.physical == damageType ){
				damageType = damType.physical;
			}
			
			// The source is passed only when the component exists and HasSource is true; both
			// other paths pass null and send the event.
			if ( gameObject.GetComponent(typeof(projectileSource))){
				if (((projectileSource) gameObject.GetComponent(typeof(projectileSource))).HasSource()){
					((healthManager) entity.GetComponent(typeof(healthManager))).Damage ( damage, force, damageType, 
																					((projectileSource) gameObject.GetComponent(typeof(projectileSource))).GetSource());
				}
				else{
					((healthManager) entity.GetComponent(typeof(healthManager))).Damage ( damage, force, damageType, null );
					Scripting.SendEvent("LOGIC_RANGED_ATTACK", gameObject);
				}
			}
			else{
				((healthManager) entity.GetComponent(typeof(healthManager))).Damage ( damage, force, damageType, null );
				Scripting.SendEvent("LOGIC_RANGED_ATTACK", gameObject);
			}
		}
		
		// This runs even when entity is null, so every Enemy or Box contact uses up the
		// projectile.
		Destroy (gameObject);
	}
	
	public void  OnTerrainCollision ( GameObject entity  ){
		Destroy (gameObject);
	}
}
