/*
 * Enemy projectile that damages the player and removes itself on touching the player, and only
 * removes itself on touching terrain. Other tags, including Untagged, are ignored and the
 * projectile keeps going.
 */
using UnityEngine;

[System.Serializable]
public class enemyProjectile : MonoBehaviour {

	public float damage = 1f;
	public float force = 10f;
	public damType damageType;
	
	public virtual void Start () {
	}
	
	public virtual void Update () {
	}
	
	public virtual void OnTriggerEnter(Collider other) {
		if (other.gameObject.tag != "Untagged") {
			if (other.gameObject.tag == "Player") {
				OnPlayerCollision(other.gameObject);
			}
			else if (other.gameObject.tag == "Terrain") {
				OnTerrainCollision(other.gameObject);
			}
		}
	}

	public virtual void OnTriggerExit(Collider other) {
		
	}
	
	public virtual void OnPlayerCollision(GameObject entity) {
		
		if (entity) {
			
			// A damageType of 0, the enum's zero value, is replaced by physical before damage is
			// dealt.
			if (damageType == 0) {
				damageType = damType.physical;
			}
			
			// When a projectileSource component reports a source, that object is passed to Damage
			// as the attacker; otherwise the source is null.
			if (GetComponent(typeof(projectileSource))) {
				
				if (((projectileSource)GetComponent(typeof(projectileSource))).HasSource()) {
					((healthManager)entity.GetComponent(typeof(healthManager))).Damage(damage, force, damageType, ((projectileSource)GetComponent(typeof(projectileSource))).GetSource());
				}
				else {
					((healthManager)entity.GetComponent(typeof(healthManager))).Damage(damage, force, damageType, null);
				}
				
			}
			
			else {
				((healthManager)entity.GetComponent(typeof(healthManager))).Damage(damage, force, damageType, null);
			}
			
		}
		
		// The projectile is destroyed whether or not entity was non-null.
		Destroy(this.gameObject);
	}
	
	public virtual void OnTerrainCollision(GameObject entity) {
		Destroy(this.gameObject);
	}
	
}
