/*
 * Kills the player once it has stayed below the world's bottom edge for offscreenDelay seconds.
 * Start reads that edge's y once from the game controller's bottom-right target, and Update then
 * compares the object's y with it each frame until the goal is hit. OnBelowWorld builds a timer;
 * when the timer runs out it plays the death sound, starts the kill coroutine and drops a corpse,
 * and the sent flag blocks a repeat until OnAboveWorld clears it.
 */
using System;

using UnityEngine;


[Serializable]
public class PlayerBelowWorld : MonoBehaviour {
	public bool debugBehavior;

	private GameObject WorldBottomObj;
	private float WorldBottomY;
	public float offscreenDelay;
	private float offscreenAcc;
	
	/// <summary>
	/// Set once the kill has run for the current dip; until the object is back at or above the
	/// edge, no further timing or kill happens.
	/// </summary>
	private bool sent;
		
	public GameObject corpsePrefab;
	private GameObject spawn;
	private Vector3 spawnPoint;

	public PlayerBelowWorld() {
		this.offscreenDelay = 1f;
	}

	public virtual void Start() {
		if (gameController.Get() && gameController.Get().BottomRightTarget)
			WorldBottomObj = gameController.Get().BottomRightTarget;

		// Without the bottom target this stays unset, and Update then never checks the height at
		// all.
		if (WorldBottomObj) {
			WorldBottomY = WorldBottomObj.transform.position.y;
			if (debugBehavior)
				Debug.Log(gameObject.name + ".PlayerBelowWorld.Start(): WorldBottomY is " + WorldBottomY.ToString("f1"));
		} else
			Debug.LogWarning(gameObject.name + ".PlayerBelowWorld.Start(): WorldBottomObj was not found. Object did not initialize properly. Please ensure configuration of Player and GameController objects.");
	}

	public virtual void Update() {
		if (gameController.Get() && gameController.Get().goalHit)
			return;
		if (WorldBottomObj) {
			{
				// A y exactly equal to WorldBottomY counts as above the world.
				if (!(gameObject.transform.position.y >= WorldBottomY))
					OnBelowWorld();
				else
					OnAboveWorld();
			}
		}
	}

	public virtual void OnBelowWorld() {
        if (!sent) {
            	    // The timer only builds while below the world and while not yet sent. It is
            	    // cleared after each check and on climbing back up, so each dip starts from zero.
            	    offscreenAcc += Time.deltaTime;
                    
            if (offscreenAcc >= offscreenDelay) {
				if (debugBehavior)
					Debug.Log(gameObject.name + ".PlayerBelowWorld.OnBelowWorld(): OnBelowWorld timed update sequence.");
				if ((gameObject.transform.position.y < WorldBottomY) && (!sent)) {
					if (debugBehavior)
						Debug.Log(gameObject.name + ".PlayerBelowWorld.OnBelowWorld(): Player is still below the world border. Killing");
						
					if (gameController.Get() && gameController.player
					
					&& gameController.player.GetComponent(typeof(NewPlayerSounds))) {
						((NewPlayerSounds)gameController.player.GetComponent(typeof(NewPlayerSounds))).PlayDeath();
					}
					
					if (gameController.Get())
						StartCoroutine(gameController.Get().KillPlayer(damType.none));
						
					if (corpsePrefab) {
						 // The corpse keeps the player's x and z but is raised to the edge's y,
						 // e.g. a player at (5, -14, 0) over an edge at -10 leaves a corpse at (5,
						 // -10, 0).
						 spawnPoint = transform.position;
						 spawnPoint.y = WorldBottomY;
						 spawn = ((GameObject)(UnityEngine.Object.Instantiate(corpsePrefab, spawnPoint, Quaternion.identity)));
					}
					
					sent = true;
				}
				offscreenAcc = 0;
			}
		}
	}

	public virtual void OnAboveWorld() {
		offscreenAcc = 0;
    	if (sent) {
				if (debugBehavior)
					Debug.Log(gameObject.name + ".PlayerBelowWorld.OnAboveWorld(): Player is no longer below the world border.");
			sent = false;
	    }
	}
}
