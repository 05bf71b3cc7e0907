/*
 * On Start, the marker sprite is hidden if showSprite is off. This object's position is then
 * stored in GameData as the player spawn, before GameData is asked to spawn the player.
 */
using UnityEngine;

[System.Serializable]
public class playerSpawnTrigger : MonoBehaviour
{			
	public bool showSprite=true;
	public GameObject sprite;
	
	void Start()
	{
		if(sprite)
		if(!showSprite)
			sprite.SetActive(false);
		
		SetPlayerSpawn();
		DoSpawnPlayer();
	}
	
	public virtual void SetPlayerSpawn()
	{
		GameData.Get().SetPlayerSpawn( transform.position);
	}
	
	public virtual void DoSpawnPlayer()
	{
		GameData.Get().DoSpawnPlayer();
	}
}
