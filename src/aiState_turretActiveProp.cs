/*
 * Inspector-editable settings that aiState_turretActive copies in InitializeProcess. Its defaults
 * match that class's fallbacks except fireWarning, which is 0.75 here versus 1 there.
 */
using UnityEngine;

[System.Serializable]
public class aiState_turretActiveProp : MonoBehaviour {
	public bool debugBehavior;
	public GameObject bulletPrefab;
	public GameObject rotator;
	public Transform firePos;
	public float minFireDistance = 8f;
	public float maxFireDistance = 12f;
	public float fireVelocity = 5f;
	public float fireCooldown = 1f;
	public float fireWarning = .75f;
	public float fireSpreadAngle = 5f;
	public GameObject fireParticlePrefab;
	public AudioClip fireSoundClip;
	public AudioClip warnSoundClip;
	public float warnParticleDestroyDelay = 1f;
	public GameObject warnParticlePrefab;
	public int warnSoundPriority = 128;
	public int fireSoundPriority = 128;
}
