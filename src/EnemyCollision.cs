/*
 * Deals contact damage: when a collider carrying PlayerCollision enters this trigger, that
 * component's playerObject, if it has a healthManager, takes physical damage and force with
 * enemyObject named as the source.
 */
using UnityEngine;

[System.Serializable]
public class EnemyCollision : MonoBehaviour {
	
	public GameObject enemyObject;
	public float damageToPlayerOnCollision = 1f;
	public float forceToPlayerOnCollision = 10f;
	
	public virtual void OnTriggerEnter(Collider other) {
		if (other.gameObject.GetComponent(typeof(PlayerCollision))) {
			GameObject player = ((PlayerCollision)other.gameObject.GetComponent(typeof(PlayerCollision))).playerObject;
			
			if (player.GetComponent(typeof(healthManager))) {
				((healthManager)player.GetComponent(typeof(healthManager))).Damage(damageToPlayerOnCollision,forceToPlayerOnCollision,damType.physical,enemyObject);
			}
		}
	}
	
}
