using UnityEngine;

/// <summary>
/// Inspector settings for the regular death state; default animation name differs from the boss
/// version.
/// </summary>
[System.Serializable]public class aiState_deathProp : MonoBehaviour
{

	
	public bool debugBehavior; //determines if general debug statements are displayed for the state
	public string deathAnimationName = "Zombie1_Die";
	
	public GameObject corpsePrefab;
	public GameObject shockCorpsePrefab;
	public GameObject fireCorpsePrefab;
	public GameObject zombieCorpsePrefab;
}
