/*
 * Attaches the particle object gi to a named bone of a SmoothMoves skeleton and shows or hides it
 * each frame, together with an optional sound. Start finds the bone, parents gi to it, creates the
 * sound source and hides everything. Update shows the particle only while the player's
 * fireProjectile is in teleporter mode and the game controller reports a limbo entity. Show and
 * Hide are static; they reach this component through Get() and keep the showing flag in step.
 */
using System;
using UnityEngine;

[Serializable]
public class limboParticle : MonoBehaviour
{
	/// <summary>
	/// Awake sets this, so the last instance to wake is the one that every static Show and Hide
	/// call drives.
	/// </summary>
	[NonSerialized]
	public static limboParticle _instance;

	//editor vars
	public GameObject			gi;
	public SmoothMoves.BoneAnimation			limboSkeleton;
	public string				limboAttachJointName;
	private Transform			limboAttachJoint;
	/// <summary>
	/// Records whether gi was last activated, so Update calls Show only when the particle changes
	/// from hidden to shown, not on every frame.
	/// </summary>
	private bool				showing;

	public AudioClip				particleSoundClip;
	private AudioSource			particleSoundSource;
	public int		particleSoundPriority = 128;

	public void  Awake (){
		_instance = this;
	}

	public static limboParticle Get (){
		if (!_instance)
		{
			return null;
		}
		return _instance;
	}

	public void  Start (){

		if (!gi){
			Debug.LogWarning ("no limbo particle found");
		}
		else if (!limboSkeleton){
			Debug.LogWarning ("no limbo skeleton found");
		}
		else{
			// If no bone has this name, the joint stays null and Start skips the parenting, the
			// sound setup and the initial hide.
			limboAttachJoint = limboSkeleton.GetBoneTransform (limboAttachJointName);
			if (!limboAttachJoint){
				Debug.LogWarning ("no limbo joint found");
			}
			else{
				// Parenting gi to the bone makes the particle follow the animated joint.
				gi.gameObject.transform.parent = limboAttachJoint;

				//SOUND
				if (Get().particleSoundClip){
					Get().particleSoundSource = gCommon.AddAudio(gameObject, Get().particleSoundClip, false, true, 1.0f, particleSoundPriority);
				}

				//Hide by default.
				HideLimboParticle ();
			}
		}
	}

	//each frame, enable/disable the gun particle based on what the TimeRevGun is set to
	public void  Update (){

		// Outside teleporter mode, Hide runs on every frame, which deactivates gi and stops the
		// sound again each time.
		if ( ((fireProjectile) gameController.player.GetComponent (typeof(fireProjectile))).firemode == firemodes.teleporter) {
			if(gameController.Get ().HasLimboEntity()){	//Checks whether or not torch should be drawn or not
				// Play fires only when showing was false, so the sound starts once each time the
				// particle appears.
				if (!Get().showing){
					ShowLimboParticle ();
				}
			}
			else if (Get().showing){
				HideLimboParticle ();
			}
		}
		else{
			HideLimboParticle ();
		}
	}

	//public method for turning the particle on
	public static void  ShowLimboParticle (){
		if (!Get()){
			Debug.LogWarning ("no limbo particle script found");
		}
		else if (!Get().gi){
			Debug.LogWarning ("no limbo particle found");
		}
		else{
			Get().gi.gameObject.SetActive (true);

			//SOUND
			if (Get().particleSoundSource){
				Get().particleSoundSource.Play();
			}

			Get().showing = true;
		}
	}

	//public method for turning the particle off
	public static void  HideLimboParticle (){
		if (!Get()){
			Debug.LogWarning ("no limbo particle script found");
		}
		else if (!Get().gi){
			Debug.LogWarning ("no limbo particle found");
		}
		else{
			Get().gi.gameObject.SetActive (false);

			//SOUND
			if (Get().particleSoundSource){
				Get().particleSoundSource.Stop();
			}

			Get().showing = false;
		}
	}
}
