/*
 * Pauses the gameController's enemySpawner when any collider enters and resumes it when any
 * collider leaves; no tag is checked.
 */
using UnityEngine;

[System.Serializable]
public class triggerSpawnDisabler : MonoBehaviour
{		
	GameObject controller;
	
	void Start()
	{		
		// Get() is tested before .gameObject is read, so a missing controller leads to
		// self-destruction rather than an exception.
		controller = gameController.Get() ? gameController.Get().gameObject : null;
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
			((enemySpawner)controller.GetComponent(typeof(enemySpawner))).spawning=false;
	}
	
	void OnTriggerExit( Collider other)
	{
		if(controller)
		if(controller.GetComponent(typeof(enemySpawner)))
			((enemySpawner)controller.GetComponent(typeof(enemySpawner))).spawning=true;		
	}
}
