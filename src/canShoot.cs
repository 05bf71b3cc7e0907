using UnityEngine;

[System.Serializable]
public class canShoot : MonoBehaviour {
	public GameObject Projectile; //this is the actual projectile prefab
	public Transform FirePos; //This is the custom dictated spot on a gameObject where a projectile will spawn from
	public float SpreadAngle = 3; //Control the angle of bullets - deprecated!!!
	/// <summary>
	/// Seconds between shots, so 3 fires once every three seconds.
	/// </summary>
	public float fireRate = 3; //frequency in seconds to fire
	public float muzzleVelocity = 1000; //This is the amount of force applied to a fired bullet - in effect the velocity of the bullet
}
