/*
 * Spawns spawnPrefab once when any collider enters, at spawnLocation or else at the world origin.
 * The next Update then destroys this trigger. With no prefab, the trigger destroys itself in
 * Start.
 */
using UnityEngine;

[System.Serializable]
public class triggerSpawnEntity : MonoBehaviour
{
	
	public Transform spawnLocation;
	GameObject spawn;
	
	public GameObject spawnPrefab;
	
	void Start()
	{
		if(!spawnPrefab)
			Destroy(gameObject);
	}
	
	void Update()
	{
		if(spawn)
			Destroy(gameObject);
	}

	void OnTriggerEnter( Collider other)
	{
		if(null == spawn)
		if(spawnPrefab)
		{
			if(spawnLocation)
				spawn = (GameObject)Instantiate( spawnPrefab, spawnLocation.position, Quaternion.identity);
			else				
				spawn = (GameObject)Instantiate( spawnPrefab, Vector3.zero, Quaternion.identity);
		}
	}
}
