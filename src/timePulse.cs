using System;
using UnityEngine;

[Serializable]
public class timePulse : MonoBehaviour {
	private bool pulsing = false;
	
	private float pulseAccumulator = 0.0f;
	private float destroyAccumulator = 0.0f;
	
	private GameObject pulseEntity;
	
	public GameObject pulsePrefab;//prefab to spawn
	public GameObject pulsePos;//the position in world coords the object will spawn at
	
	public float pulseRate = 3.0f;//time until next pulse
	public float pulseDuration = 2.0f;//time before destroying
	
	public bool on = true;
	
	public virtual void Start () {
		pulseAccumulator = 0.0f;
		destroyAccumulator = 0.0f;

		// A zero or negative rate would fire every frame, so both timers fall back to 1 second.
		if(pulseRate<=0)pulseRate=1;
		if(pulseDuration<=0)pulseDuration=1;
	}
	
	public virtual void Update()
	{
		//module can be turned off. uses external on/off properties
		if(!on)return;
		
		//this accumulates till the rate is hit
		if(!pulsing)
		{	
			//sum ellapsed time
			pulseAccumulator += Time.deltaTime;
			
			//if the rate is hit
			if(pulseAccumulator>=pulseRate)
			{
				//if i have audio, play it.
				if(audio) audio.Play();
				
				//if there is a prefab, spawn it
				if(pulsePrefab)pulseEntity = (GameObject)Instantiate(pulsePrefab, new Vector3(pulsePos.transform.position.x, pulsePos.transform.position.y, pulsePos.transform.position.z), Quaternion.identity);
				
				//flip the pulse mode
				pulsing=true;
				//reset the pulse rate
				pulseAccumulator=0;
			}
		}
		//this accumulates while pulsing is true to make sure the object is seen a useful period of time
		else
		{
			//sum ellapsed time
			destroyAccumulator += Time.deltaTime;
			
			//if the duration is hit
			if(destroyAccumulator >= pulseDuration)
			{
				//destroy the object (should not be harmful to the game
				Destroy(pulseEntity);
				//flip the pulse mode
				pulsing = false;
				//reset the destroy timer
				destroyAccumulator = 0.0f;
			}
		}
	}
}
