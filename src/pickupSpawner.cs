/*
 * Places up to numPickups random pickups at random points from spawnPoints. Start calls Spawn once
 * per pickup, counting numPickups down to zero. Each Spawn must pass a chance roll, then picks a
 * point and a pickup. It uses the point only if the point lies at least minDistX in x from the
 * previous spawn, and removes the point once used.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class pickupSpawner : MonoBehaviour {

	public GameObject[]    pickUp;
	public float[]        pickUpOdds;
	
	
	public List<Transform> spawnPoints = new List<Transform>();
	public int numPickups = 1;
	public float chance = 50.0f;
	public float lastPos;
	public float minDistX = 5.0f;
	public bool debugBehavior=false;
	

	public virtual void  Start (){
		if (numPickups > 0)
		{
			do
			{   
				Spawn();
				numPickups--;
			} while (numPickups > 0);
		}
	}
	

	public virtual void  Update (){
	}
	
	
	public virtual void  Spawn (){
		
		if ( spawnPoints.Count <= 0 )
			return;
		// The spawn goes ahead only when this roll is below chance.
		float rand = gMath.Percentile();
		
		if (debugBehavior)
			print("pickupSpawner.Spawn(): rolled random percentile: "+rand+".");
		
		if ((rand >= chance) || (spawnPoints.Count == 0) || (spawnPoints.Count <= 0))
			return;
		if (pickUp.Length <= 0)
			print("pickupSpawner.Spawn(): no spawnable entities found. No entity will be spawned.");
		else
		{
			int index = Random.Range(0,spawnPoints.Count);
			int randPU = 0,
				iRand = pickUp.Length-1;
			float odds;
			
			
			// Pickups are tried from the last entry down, each with its own roll; pickUpOdds must
			// be at least as long as pickUp. With odds [10, 20, 50], entry 2 is tried at 50
			// percent, then entry 1 at 20, then entry 0 at 10.
			foreach(GameObject p in pickUp)
			{ 
				if(pickUpOdds[iRand]!= 0)
				{
					odds = pickUpOdds[iRand];
				}else{
					print("pickupSpawner.Spawn(): pickup to spawn did not have odds. using 1% as default");
					odds = 1.0f ;
				}
				
				if (debugBehavior)
					print("pickupSpawner.Spawn(): attempting to spawn a " + pickUp[iRand].name+ " with odds of " + odds.ToString("f1") + " percent.");
				
				
				float roll = Random.Range(0.0f, 100.0f);
				
				if (debugBehavior)
					print("pickupSpawner.Spawn(): rolled " + roll.ToString("f1") + " percent." );
					
				
				if(roll <= odds ) {
					if (debugBehavior)
						{
							print("pickupSpawner.Spawn(): pickup to spawn selected. exiting loop.");					
							print("pickupSpawner.Spawn(): pickup to spawn was found as " + pickUp[iRand].name + " with a roll of " + roll.ToString("f1") + " against odds of " + odds.ToString("f1") + "." );				
						}
					randPU = iRand;
					break;
				}else {
					
					if (debugBehavior)
						print("pickupSpawner.Spawn(): pickup to spawn was not found. continuing loop.");					
					
				}
				
				iRand--;
			}
			
			
			// When no roll hits, randPU keeps its initial 0, so the first entry is spawned.
			if (randPU == 0 && pickUp[0]){
				if (debugBehavior)
					print("pickupSpawner.Spawn(): pickup to spawn was not found. using zero index as default");	
				randPU = 0;
			}
				
			
			if(spawnPoints[index]){
				// With lastPos 0 and minDistX 5, a point at x = 3 is skipped and stays in the
				// list, while one at x = 7 spawns and sets lastPos to 7.
				if(lastPos + minDistX <= spawnPoints[index].position.x || lastPos - minDistX >= spawnPoints[index].position.x){
					GameObject pu = (GameObject)Instantiate(
													pickUp[randPU], 
													new Vector3(spawnPoints[index].position.x, spawnPoints[index].position.y, spawnPoints[index].position.z), 
													Quaternion.identity
													);
					lastPos = spawnPoints[index].position.x;
					spawnPoints.RemoveAt(index);
				}
			}else{
				print("pickupSpawner.Spawn(): spawnPoints[index] was not valid");
				
			}
		}
		
	}
	

	public virtual void AddPoint(Transform t){
		//check for duplicates
		if(!spawnPoints.Contains(t))
			spawnPoints.Add (t);
	}
}
