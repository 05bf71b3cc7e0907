/*
 * Turns on the gameController's enemySpawner when any collider enters. Leaving does nothing, so
 * spawning stays on. Without a controller, the object destroys itself.
 */
using UnityEngine;

[System.Serializable]
public class triggerSpawnEnabler : MonoBehaviour
{		
	GameObject controller;
	
	void Start()
	{		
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
			((enemySpawner)controller.GetComponent(typeof(enemySpawner))).spawning=true;
	}
	
	void OnTriggerExit( Collider other)
	{		
	}
}
