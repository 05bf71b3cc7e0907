/*
 * On Awake, instantiates one entry of zones, chosen uniformly at random, at this object's
 * position. It then sets the instance's z to 0 and copies this object's x and y scale onto it
 * while keeping its own z scale.
 */
using UnityEngine;

[System.Serializable]
public class sector : MonoBehaviour {

	public GameObject[] zones;
	
	public bool debugBehavior= false;
	private GameObject zone;
	
	public virtual void Awake()
	{
		if(debugBehavior)
			print(gameObject.name+".sector.Awake():  ");
		
        if( 0 == zones.Length )
            Debug.LogWarning(gameObject.name+".sector.Awake():  has no zones, no zone spawned"); // no landscape could be determined
        else if( 0 < zones.Length){
			
			if(debugBehavior){
				int zone_length = zones.Length-1;
				Debug.Log(gameObject.name+".sector.Awake():  get rng between 0 and "+zone_length);
			}
			// The int overload of Random.Range excludes the upper bound, so with three zones the
			// index is 0, 1 or 2.
			int rng = Random.Range(0, zones.Length);
			if(debugBehavior){Debug.Log(gameObject.name + ".sector.Awake():  rng is:  "+ rng); }
  	        // The instance is not parented to this object, so later moves of this object do not
  	        // carry it along.
  	        zone = (GameObject)Instantiate(zones[rng], transform.position, Quaternion.identity);
			if(debugBehavior){Debug.Log(gameObject.name + ".sector.Awake():  spawned sector:  "+ zone.name); }
			
			Vector3 position = zone.transform.position;
			position.z = 0; //place the zone
			zone.transform.position = position;
			if(debugBehavior){Debug.Log(gameObject.name + ".sector.Awake():  placed sector:  ("
				+ zone.transform.position.x + ", " + zone.transform.position.y+")");}
			
			//set the scale
			Vector3 scale = zone.transform.localScale;
			scale.x = (transform.localScale.x);
			zone.transform.localScale = scale;
			scale = zone.transform.localScale;
			scale.y = (transform.localScale.y);
			zone.transform.localScale = scale;
			
		}
	}
}
