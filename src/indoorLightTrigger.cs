/*
 * While a "Player"-tagged collider is inside this trigger, the scene light tagged "WorldLight"
 * takes targetColor and targetIntensity. When the collider leaves, the light gets back the values
 * read in Start. If no such light exists, the trigger destroys its own GameObject.
 */
using UnityEngine;

[System.Serializable]
public class indoorLightTrigger : MonoBehaviour
{			
	string worldLightTag = "WorldLight";
	GameObject worldLight;
	Color startColor;
	float startIntensity;
	
	public Color targetColor;
	public float targetIntensity;
		
	void Start()
	{
		worldLight = GameObject.FindGameObjectWithTag( worldLightTag);	
		if(worldLight)
		{
			// These values are captured only once, so any change made to the world light later is
			// overwritten on exit.
			startColor = ((Light)worldLight.GetComponent(typeof(Light))).color;
			startIntensity = ((Light)worldLight.GetComponent(typeof(Light))).intensity;			
		}
		else
		{
			print( gameObject.name + ".indoorLightTrigger.Start(): error:  no world-light was found... destroying.");
			Destroy(gameObject);
		}	
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(worldLight)
		if(other.gameObject.tag=="Player")
		{
			((Light)worldLight.GetComponent(typeof(Light))).color = targetColor;
			((Light)worldLight.GetComponent(typeof(Light))).intensity = targetIntensity;
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(worldLight)
		if(other.gameObject.tag=="Player")
		{
			((Light)worldLight.GetComponent(typeof(Light))).color = startColor;
			((Light)worldLight.GetComponent(typeof(Light))).intensity = startIntensity;
		}
	}
}
