using UnityEngine;

[System.Serializable]
public class aiState_labAssistProp : MonoBehaviour {
	
	//system info
	public bool debugBehavior;			// turns debug calls on or off for this script.
	public string walkAnimationName			= "Zombie1_Walk";		// name of walking animation
	public string attack0AnimationName		= "Zombie1_Attack";		// name of Attack0 animation
	public string idleAnimationName			= "Zombie1_Idle";		// name of Idle animation
	public float moveSpeed					= 1;					// speed the object will run at
	public SmoothMoves.BoneAnimation skeleton;		// a reference to the SmoothMoves skeleton within the game object model
	public string rotatorName				= "Rotator"; 				// Name of the joint which rotates the object
	public string firePosName				= "FirePos"; 				// Name of the joint which designates the firing position
	/// <summary>
	/// Starting direction, passed to SetDirection at initialization.
	/// </summary>
	public bool moveLeft					= true;									// if true, object will be walking first to (-)x
	public bool chaseTarget					= true;									// if true, object will be pursing player
	public GameObject bulletPrefab 			= null;
	public bool patrol						= false;
	/// <summary>
	/// Firing needs a horizontal gap above this; nearer than this it walks only.
	/// </summary>
	public float minFireDistance			= 8;
	/// <summary>
	/// Above this gap it walks only; between min and this it warns and fires.
	/// </summary>
	public float maxFireDistance			= 12;
	/// <summary>
	/// Force range for each bullet, rolled per bullet and scaled by the normalized aim.
	/// </summary>
	public float fireVelocityMin			= 1;
	public float fireVelocityMax			= 10;
	/// <summary>
	/// Counted in AI coroutine updates and converted to seconds. Values below 1 give a warning time
	/// below zero.
	/// </summary>
	public float fireCooldownMin			= 1;
	public float fireCooldownMax			= 10;
	/// <summary>
	/// Random offset added to the aim before normalizing, in world units.
	/// </summary>
	public float fireSpreadAngle 			= 5;
	public GameObject fireParticlePrefab 	= null;
	public AudioClip warnSoundClip			= null;
	/// <summary>
	/// Seconds before the warning particle is destroyed.
	/// </summary>
	public float warnParticleDestroyDelay 	= 1;
	public GameObject warnParticlePrefab 	= null;
	public int warnSoundPriority			= 128;
	/// <summary>
	/// Bullets per volley are rolled between these two values.
	/// </summary>
	public int bulletsFiredMin 				= 2;
	public int bulletsFiredMax 				= 4;
}
