/*
 * Each time any collider enters, modThreshold is passed to the gameController's
 * enemySpawner.ModThreshold. There is no tag check and no limit, so every entry applies it again.
 */
using UnityEngine;
 
[System.Serializable]
public class triggerSpawnWave : MonoBehaviour
{	
	GameObject controller;
	
	public int modThreshold;
	
	void Start()
	{		
		controller = gameController.Get().gameObject;
		if(!controller)
		{
			print( gameObject.name + ".triggerSpawnWave.Start(): error:  no controller was found... destroying.");
			Destroy(gameObject);
		}			
	}	
	
	void OnTriggerEnter( Collider other)
	{
		if(controller)
		if(controller.GetComponent(typeof(enemySpawner)))
			((enemySpawner)controller.GetComponent(typeof(enemySpawner))).ModThreshold( modThreshold);
	}
}
