using UnityEngine;
using System;
using SmoothMoves;

//ADDS PERSONAL PROPERTIES TO GAMEOBJECT
[Serializable]
public class aiState_deathBoss_human_edisonProp : MonoBehaviour
{
	//debug
	public bool debugBehavior;
	
	//deathanimation
	public string deathAnimationName;
	
	//death behaviors
	public bool disposeActor;
	
	//corpse prefabs
	public GameObject corpsePrefab; // physical
	public GameObject shockCorpsePrefab; // shocked
	public GameObject fireCorpsePrefab; // roasted
	public GameObject zombieCorpsePrefab; // necrosis
	
	//crawl speed on the ground
	public float crawlSpeed;
	
	/// <summary>
	/// With crawlSpeed at 1, the body crawls at 1 unit per second along x.
	/// </summary>
	public aiState_deathBoss_human_edisonProp ()
	{
		deathAnimationName = "Zombie1_Die";
		crawlSpeed = 1;
	}
}
