using System;
using UnityEngine;

[Serializable]
public class fogSpawner : MonoBehaviour
{
	public float timeToSpawn = 1.0f;
	public float timeSinceSpawn = 0.0f;

	public bool spawning = true;

	public GameObject spawnPrefab;//fog particles
	
	public GameObject lastSpawn; //stores the last element
	
	[NonSerialized]
	public static float rayDistance = 0.0f;
	
	public string[] includedTags;
	
	public Vector3 spawnPos;
	
	public float minSpawnDist = 10.0f;
	
	public virtual void Start()
	{
		//figure out the ray length
		rayDistance = gMath.GetOptAbs(gameController.Get().TopLeftTarget.transform.position.y) + gMath.GetOptAbs(gameController.Get().BottomRightTarget.transform.position.y);
		//make sure we have some tags to cast against
		if(includedTags.Length<=0)print(gameObject.name+".fogSpawner.Start(): warning:  no included tags, fog will not spawn");
	}
	
	//Update is called once per frame
	public virtual void Update ()
	{
		//count towards the next spawn
		if(spawning)
		{
			timeSinceSpawn += Time.deltaTime;
			// Strictly greater than, so with timeToSpawn 1 a spawn happens just after each second.
			if(timeSinceSpawn>timeToSpawn)
			{
				//pass spawn status
				spawning = false;
				//spawn fog
				Spawn();
				//reset the timer
				timeSinceSpawn = 0;
			}
		}
	}
	
	//cast a ray at a downward location, spawn based on filters
	public virtual void Spawn()
	{
		//setup
		RaycastHit hit = new RaycastHit();
		
		//check for prefab
		if(spawnPrefab)
		{
			//cast out a ray
			if(Physics.Raycast(new Vector3(transform.position.x, gameController.Get().TopLeftTarget.transform.position.y, 0), Vector3.down, out hit, rayDistance))
			{
				//check surface ray hits for positive results
				foreach(string surface in includedTags)
				{
					//if we have a surface hit
					if(hit.collider.gameObject.tag==surface)
					{
						//do the spawn
						doSpawn(hit);
					}
				}
			}
		}
		
		//pass spawn status
		spawning = true;
	}
	
	public virtual void doSpawn(RaycastHit hit)
	{
		//set the spawn position just above the hit point
		spawnPos = new Vector3(hit.point.x, hit.point.y + 0.5f, -9.9f);
		
		//if there is a previous spawn
		if(lastSpawn)
		{
			//is it close to the last spawn?
			if(gMath.Distance(spawnPos, lastSpawn.transform.position)>minSpawnDist)
				//instantiate the object
				lastSpawn = (GameObject)Instantiate(spawnPrefab, spawnPos, Quaternion.identity);
		}
		//no previous spawn
		else
			//instantiate the object
			lastSpawn = (GameObject)Instantiate(spawnPrefab, spawnPos, Quaternion.identity);
		
	}
}
