using UnityEngine;
using System.Collections;
 
[System.Serializable]
public class triggerMissionObjective : MonoBehaviour
{
	gameController controller;
	public string missionObjective = string.Empty;
	public bool usePrompt;
	public float promptDelay;
	bool triggered;
	
	void Start()
	{
		controller = gameController.Get();
		if(!controller)
		{
			print( gameObject.name + ".triggerSpawnWave.Start(): error:  no controller was found... destroying.");
			Destroy(gameObject);
		}			
	}	
	
	/// <summary>
	/// As a coroutine, the objective is posted after promptDelay, and the trigger is destroyed one
	/// frame later. Only the first entry posts it.
	/// </summary>
	IEnumerator OnTriggerEnter( Collider entity)
	{
		if(controller && !triggered)
		{
			triggered = true;
			yield return new WaitForSeconds(promptDelay);
			controller.NewMissionObjective( missionObjective, usePrompt);
			
			yield return new WaitForEndOfFrame();
			Destroy(gameObject);
		}
	}
	
	void OnTriggerExit( Collider other)
	{		
	}
}
