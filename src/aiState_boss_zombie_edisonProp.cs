using UnityEngine;
using System;
using SmoothMoves;

//ADDS PERSONAL PROPERTIES TO GAMEOBJECT
[Serializable]
public class aiState_boss_zombie_edisonProp : MonoBehaviour
{
	//debug
	public bool debugBehavior;
	
	//animations
	public string walkAnimationName;
	public string attack0AnimationName;
	public string attack1AnimationName;
	public string idleAnimationName;
	
	//ground
	public float moveSpeed;
	public bool moveLeft;
	public bool chaseTarget;
	public bool patrol;
	
	//shooting
	public BoneAnimation skeleton; //for the shoot particle on animation event
	public string rotatorName; //name of bone used to rotate arm
	public string firePosName; //name of bone used to locate fire position
	
	//melee
	public float meleeDistance; //how close until we melee
	public float meleeMult;
	public float meleeCooldown;
	
	//general ranged properties
	public GameObject bulletPrefab;
	public float minFireDistance;
	public float maxFireDistance;
	public float fireVelocityMin;
	public float fireVelocityMax;
	public float fireCooldownMin;
	public float fireCooldownMax;
	public float fireSpreadAngle;
	public GameObject fireParticlePrefab;
	public AudioClip warnSoundClip; //sound to play when starting an attack after warm up. Usually small "Ugh" sound
	public float warnParticleDestroyDelay; //how long to wait before we destroy the warn particles
	public GameObject warnParticlePrefab; //some glowing eyes or somesuch
	public int warnSoundPriority;
	
	//summon
	public Transform summonPos1;
	public Transform summonPos2;
	public Transform summonPos3;
	public string summonAnimationName;
	public GameObject[] spawnableEntities;
	public float[] spawnableOdds;
	public bool skipSpawnState;
	public float spawnCooldown;
	public AudioClip spawnSoundClip;
	public int spawnSoundPriority;
	public GameObject spawnParticlePrefab;
	public GameObject summonParticlePrefab;
	public string summonParticleTransformName;
	
	/// <summary>
	/// Unity replaces these constructor defaults with the values serialized on the component, so
	/// they only apply to newly added components.
	/// </summary>
	public aiState_boss_zombie_edisonProp ()
	{
		walkAnimationName = "Zombie1_Walk";
		attack0AnimationName = "Zombie1_Attack";
		attack1AnimationName = "Zombie1_Attack";
		idleAnimationName = "Zombie1_Idle";
		moveSpeed = 1;
		moveLeft = true;
		chaseTarget = true;
		
		rotatorName = "Rotator";
		firePosName = "FirePos";
		meleeDistance = 4;
		
		meleeMult = 2;
		meleeCooldown = 1.0f;
		// With these defaults the boss melees within 4 units and fires at targets between 8 and 12
		// units, which leaves a 4 to 8 unit band with neither attack.
		minFireDistance = 8;
		maxFireDistance = 12;
		
		// Each Min/Max pair is a range, so every min should be no larger than its max.
		fireVelocityMin = 1.0f;
		fireVelocityMax = 10.0f;
		fireCooldownMin = 1.0f;
		fireCooldownMax = 10.0f;
		// Half-angle style spread in degrees around the aim direction of the arm bone named by
		// rotatorName.
		fireSpreadAngle = 5;
		
		warnParticleDestroyDelay = 1.0f;
		warnSoundPriority = 128;
		
		summonAnimationName = "summon";
		spawnCooldown = 10.0f;
		spawnSoundPriority = 128;
		summonParticleTransformName = "mt_particle";
		
	}
}
