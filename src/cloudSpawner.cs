using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class cloudSpawner : MonoBehaviour
{
	//switch out for on/off
	public bool spawning = true;
	
	//percent chance to spawn a cloud
	public float chanceOfClouds = 50.0f;
	
	//min distance between spawns. good for limiting the number of clouds spawned
	public float minSpawnDist = 10.0f;
	
	//time before spawn occurs
	private float spawnIncrement;//the computed spawn time
	/// <summary>
	/// Each wait lasts between base and base + rng seconds. With the defaults that is 5 to 15
	/// seconds.
	/// </summary>
	public float baseSpawnIncrement = 5.0f;//the base time that is used
	public float rngSpawnIncrement = 10.0f;//additional time added to the base at random
	
	//all the cloud prefabs
	public GameObject[] spawnPrefabs;
	
	//storage for reference if needed
	GameObject lastSpawn;
	
	//position offset for the spawn, random
	public float baseYOffset = 5.0f;//the minimum change in Y for the spawn, and the pos multiplier for the other objects
	/// <summary>
	/// The spawn height is the player's y + baseYOffset ± randomYOffset. For example, player y 2
	/// gives a range of -3 to 17.
	/// </summary>
	public float randomYOffset = 10.0f;//the random offset + the base
	public float randomZOffsetMin = 4.0f;//min Z (leaning into the screen)
	public float randomZOffsetMax = 10.0f;//Z (leaning into the screen)
	
	bool initialized = false;
	
	//standard cloud speed
	public float cloudSpeed = 100.0f;//this is the minimum speed
	public float rngCloudSpeed = 100.0f;//this is the base + random speed
	public Vector3 cloudVelocity = new Vector3(-1,0,0);//this is the direction the clouds spawn with
	
	//runs at the start of everything
	public virtual void Initialize()
	{
		//check for valid prefabs for instantiate
		if(spawnPrefabs.Length<=0)
		{
			print(gameObject.name+".cloudSpawner.Initialize(): warning:  no included prefabs, clouds will not spawn");
			spawning=false;
		}
		
		//check for valid data
		if(baseSpawnIncrement<=0)baseSpawnIncrement = 0.01f;
		// Clamped to 0.01–100 to match Percentile's 0–100 roll, so 50 means roughly half of the
		// rolls spawn.
		if(chanceOfClouds<0.01f)chanceOfClouds=0.01f;
		else if(chanceOfClouds>100f)chanceOfClouds=100.0f;
		
		//run the initial spawn increment
		spawnIncrement = baseSpawnIncrement;
		// The wait is only re-rolled on a successful roll, so failed rolls keep the previous
		// interval.
		spawnIncrement += gMath.rngF(0, rngSpawnIncrement);
		
		//start the loop
		StartCoroutine(StartSpawning());
	}
	
	public virtual IEnumerator StartSpawning()
	{
		//endless spawn loop
		for(;;)
		{
			//wait for the time
			yield return new WaitForSeconds(spawnIncrement);
			//run the function, make sure only one instance is running at a time
			if(spawning)
			{
				// spawning doubles as a lock. Spawn sets it back to true except when no prefabs
				// exist, which stops the loop from doing work.
				spawning = false;
				Spawn();
			}
		}
	}
	
	//Update
	public virtual void Update()
	{
		//may not need
		if(!initialized)
		{
			// Initialization is deferred to the first frame rather than Start, and runs only once.
			Initialize();
			initialized = true;
		}
	}
	
	//runs at spawn time
	public virtual void Spawn()
	{
		//check for valid prefabs for instantiate
		if(spawnPrefabs.Length<=0)
		{
			print(gameObject.name+".cloudSpawner.Spawn(): warning:  no included prefabs, clouds will not spawn");
			spawning=false;
		}
		else
		{
			//get the chance
			float chance = gMath.Percentile();
			
			//if the chance is not enough, don't spawn, just quit
			if(chance>chanceOfClouds)spawning = true;
			//we have a valid roll, and we have items to spawn
			else
			{
				//redo the spawn increment
				spawnIncrement = baseSpawnIncrement;
				spawnIncrement += gMath.rngF(0, rngSpawnIncrement);
				
				//get cloud
				int rng = UnityEngine.Random.Range(0, spawnPrefabs.Length);
				GameObject cloud = spawnPrefabs[rng];
				
				//positional offsets for more variety
				float zOffset = gMath.rngF(gMath.GetOptAbs(randomZOffsetMin),gMath.GetOptAbs(randomZOffsetMax));
				float yOffset = gMath.rngF(-randomYOffset,randomYOffset);
				// Depends on gameController.player existing at spawn time.
				yOffset += gameController.player.transform.position.y + baseYOffset;
				
				//set spawn position
				Vector3 spawnPos = new Vector3(this.gameObject.transform.position.x, yOffset, zOffset);
				
				//if there is a last spawn
				if(lastSpawn)
				{
					//if the position falls on the minimum limits, don't spawn
					if(gMath.Distance1D(spawnPos.x, lastSpawn.transform.position.x)>minSpawnDist)
					{
						//instantiate
						lastSpawn = (GameObject)Instantiate(cloud, spawnPos, Quaternion.identity);
						
						//force a velocity
						float speed = gMath.rngF(0,rngCloudSpeed);
						// Only this branch adds the random extra speed. The first cloud moves at
						// cloudSpeed alone.
						if(lastSpawn.rigidbody) lastSpawn.rigidbody.velocity = (cloudSpeed + speed) * cloudVelocity;
					}
				}
				//no last spawn, just spawn.
				else
				{
					//instantiate
					lastSpawn = (GameObject)Instantiate(cloud, spawnPos, Quaternion.identity);
					
					//force a velocity
					if(lastSpawn.rigidbody) lastSpawn.rigidbody.velocity = cloudSpeed * cloudVelocity;
				}
				
				//turn on, another pass
				spawning = true;
			}
		}
	}
}
