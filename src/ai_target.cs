/*
 * Base target search whose hasTarget and target are static, so all instances share them; each
 * Start resets the shared flag, and subclasses override FindTarget to set it.
 */
using UnityEngine;

[System.Serializable]
public class ai_target : MonoBehaviour {
	
	public static GameObject controller;
	public string controllerTag = "GameController";
	
	public static bool hasTarget;
	public static GameObject target;
	
	public bool debugBehavior;
	
	public virtual void Start () {
		hasTarget = false;
		controller = GameObject.FindWithTag(controllerTag);
		target = gameController.player;
	}
	
	public virtual void FindTarget() {
		
	}
	
}
