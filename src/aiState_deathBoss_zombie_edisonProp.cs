using UnityEngine;

/// <summary>
/// Inspector settings read once by aiState_deathBoss_zombie_edison when it initializes.
/// </summary>
[System.Serializable]public class aiState_deathBoss_zombie_edisonProp : MonoBehaviour
{

	
	public bool debugBehavior; //determines if general debug statements are displayed for the state
	public string deathAnimationName = "death";
	
	public GameObject corpsePrefab;
	public GameObject shockCorpsePrefab;
	public GameObject fireCorpsePrefab;
	public GameObject zombieCorpsePrefab;
	public GameObject nextFormPrefab;

	public bool disposeActor = false;
}
