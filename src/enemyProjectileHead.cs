using UnityEngine;
using System.Collections;

/// <summary>
/// Projectile that damages the player once on contact, then turns harmless and removes itself after
/// destroyDelay seconds.
/// </summary>
public class enemyProjectileHead : MonoBehaviour
{
    public float damage = 1;                        // How much damage to deal.
    public float force = 10;                        // How much force to push the player back.
    public damType damageType;                      // The type of damage this projectile does.
    public float destroyDelay = 3;                  // How long to wait before destroying this.
    public bool canHarmPlayer = true;               // Whether or not to try to harm the player.

    /// <summary>
    /// Untagged colliders are ignored, and so are tags other than Player and Terrain, so hitting
    /// other objects leaves the projectile flying and dangerous.
    /// </summary>
    public virtual void OnTriggerEnter(Collider other)
    {
        // If you collided with something...
        if (other.gameObject.tag != "Untagged")
        {
            // If the player found something.
            if (other.gameObject.tag == "Player")
                OnPlayerCollision(other.gameObject);

            // If this projectile hit the terrain...
            else if (other.gameObject.tag == "Terrain" )
                OnTerrainCollision(other.gameObject);
        }
    }

    public virtual void OnTriggerExit(Collider other)
    {

    }

    // Do something if this projectile collided with the player.
    public virtual void OnPlayerCollision(GameObject entity)
    {
        // Once DisableDanger has run, canHarmPlayer is false, so later touches deal no damage and
        // start no second destroy coroutine.
        if (canHarmPlayer)
        {
            if (entity)
            {
                // An unset damage type (zero) falls back to physical.
                if (damageType == 0)
                    damageType = damType.physical;

                // Damage the player for the damage this bullet does.
                if (GetComponent(typeof(projectileSource)))
                {
                    // The damage source is passed only when a projectileSource reports one;
                    // otherwise the player is damaged with a null source.
                    if ((GetComponent(typeof(projectileSource)) as projectileSource).HasSource())
                        (entity.GetComponent(typeof(healthManager)) as healthManager).Damage(damage, force, damageType, (GetComponent(typeof(projectileSource)) as projectileSource).GetSource());
                    else
                        (entity.GetComponent(typeof(healthManager)) as healthManager).Damage(damage, force, damageType, null);
                }
                else    // Else damage it anyway...
                    (entity.GetComponent(typeof(healthManager)) as healthManager).Damage(damage, force, damageType, null);

            }

            // Started even if the entity was missing, so the projectile still disarms and is
            // destroyed.
            StartCoroutine(DisableDanger());
        }
    }

    // Do something if it collided with the terrain.
    public virtual void OnTerrainCollision(GameObject entity)
    {
        if (canHarmPlayer)
            StartCoroutine(DisableDanger());
    }

    // Disable the projectile's harmful effects, delay, and then destroy it.
    public virtual IEnumerator DisableDanger()
    {
        if (GetComponent(typeof(rotateParticle)))
            (GetComponent(typeof(rotateParticle)) as rotateParticle).rotate = false;
        // Turning off the trigger stops further OnTriggerEnter calls while the projectile waits to
        // be destroyed.
        if (gameObject.collider)
            gameObject.collider.isTrigger = false;
        if (gameObject.rigidbody)
            gameObject.rigidbody.velocity = new Vector3(0,0,0);
        // Cleared before the wait, so any hits during the delay deal no damage.
        canHarmPlayer = false;
        yield return new WaitForSeconds(destroyDelay);
        Destroy(gameObject);
    }

}
