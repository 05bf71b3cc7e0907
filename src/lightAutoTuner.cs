/*
 * Each frame, this object's own Light is set to tuneHighIntensity while the "WorldLight"-tagged
 * light is dimmer than disableAtWorldIntensity, and to tuneLowIntensity otherwise. Without a world
 * light, the object destroys itself in Start.
 */
using UnityEngine;

[System.Serializable]
public class lightAutoTuner : MonoBehaviour
{										
	string worldLightTag = "WorldLight";
	
	public float tuneHighIntensity = 1;
	public float tuneLowIntensity;
	
	public float disableAtWorldIntensity = 0.5f;
	bool isLit;
	
	GameObject worldLight;	
	
	void Start()
	{
		worldLight = GameObject.FindGameObjectWithTag( worldLightTag);
		if( null == worldLight)
		{
			print( gameObject.name + ".indoorLightTrigger.Start(): error:  no world-light was found... destroying.");
			Destroy(gameObject);
		}	
	}

	void Update()
	{
		if(worldLight) CheckLight();
	}
	
	public virtual void CheckLight()
	{
		// The test is strictly less than. With the default 0.5, a world intensity of 0.4 gives
		// this lamp tuneHighIntensity, while exactly 0.5 leaves it at tuneLowIntensity.
		if(disableAtWorldIntensity > ((Light)worldLight.GetComponent(typeof(Light))).intensity)
		{
			if(!isLit)
				isLit=true;
		}
		else if(isLit)
		{
			isLit=false;
		}
		
		if(isLit)
		{
			//only update necessary property 
			if(gameObject.GetComponent(typeof(Light)))
			if(((Light)gameObject.GetComponent(typeof(Light))).intensity != tuneHighIntensity)
				((Light)gameObject.GetComponent(typeof(Light))).intensity = tuneHighIntensity;
		}
		else
		{
			//only update necessary property 
			if(gameObject.GetComponent(typeof(Light)))
			if(((Light)gameObject.GetComponent(typeof(Light))).intensity != tuneLowIntensity)
				((Light)gameObject.GetComponent(typeof(Light))).intensity = tuneLowIntensity;	
		}
	}
}
