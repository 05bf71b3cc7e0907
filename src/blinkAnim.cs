/*
 * Plays the blink clip once, through the assigned PlayerAnimationManager, when the object starts.
 */
using UnityEngine;

[System.Serializable]
public class blinkAnim : MonoBehaviour {
	public string blinkAnimName = "blink";
	public PlayerAnimationManager pam;

	// Use this for initialization
	public void Start () {
		if(pam)
			pam.PlayPosedAnimation(blinkAnimName);
	}
}
