/*
 * Registers this object with the gameController as the pigeon spawn area, then deactivates it.
 */
using UnityEngine;

[System.Serializable]
public class pigeonSpawnArea : MonoBehaviour{
	// Use this for initialization
	public void Start()
	{
		gameController.Get().pigeonSpawnArea = gameObject;
		gameObject.SetActive( false );
	}
}
