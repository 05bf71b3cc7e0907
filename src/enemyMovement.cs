/*
 * Pushes an enemy toward negative x once it has touched terrain: entering a Terrain-tagged trigger
 * sets terrainRun, which nothing here clears.
 */
using UnityEngine;

[System.Serializable]
public class enemyMovement : MonoBehaviour {
	public float runForce = 9f;
	public bool terrainRun;
	
	public virtual void Start () {
	
	}
	
	public virtual void Update () {
	
	}
	
	public virtual void OnTriggerEnter(Collider other) {
		if (other.gameObject.tag != "Untagged") {
			if (other.gameObject.tag == "Terrain") {
				terrainRun = true;
			}
		}	
	}
	
	public virtual void run () {
		
		bool test = true;
		
		if (terrainRun == test) {
			Vector3 velocity = this.gameObject.rigidbody.velocity;
			// Example: runForce 9 with a 0.02 s frame lowers the x velocity by 0.18 on each run
			// call.
			velocity.x = this.gameObject.rigidbody.velocity.x - runForce * Time.deltaTime;
			this.gameObject.rigidbody.velocity = velocity;
		}
	}
	

}
