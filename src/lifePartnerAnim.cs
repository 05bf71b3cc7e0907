using UnityEngine;
using System.Collections;

/// <summary>
/// Controls the companion bird's life: airtime statistics while alive, then the death sequence,
/// destruction or return to the player.
/// </summary>
public class lifePartnerAnim : MonoBehaviour
{
    public bool debugBehavior = false;
    public bool init = false;
    public bool dead = false;
    /// <summary>
    /// dead means death has started. isDead means OnKill's one-time death setup has finished.
    /// </summary>
    private bool isDead;
    public string idleAnimName = "fly";
    public string deathAnimName = "death red";

    public float killForce = 100f;
    private float maxCollisionForce = 50f;
    public birdMovement BirdMovement;
    public float deathGravity = 10f;
    public GameObject interactionIndicator;
    public GameObject listener;
    public int secondsAlive;
    public float secondsCounter;
    /// <summary>
    /// Counts up from Kill. Once it reaches deathTime, the object is destroyed.
    /// </summary>
    private float deathTimer = 0;                       // A timer used to smooth the transition while burning.
    public float deathTime = 0.5f;                      // How long before burning/death is finalized. Useful for waitint for certain actions to finish, such as animations.

    public virtual void ShowInteractionIndicator()
    {
        if (!interactionIndicator)
            Debug.LogWarning(gameObject.name + ".lifePartnerAnim.HideInteractionIndicator(): " + "Warning: interactionIndicator not found. Is it set to desired object in the Inspector?");
        else 
            interactionIndicator.SetActive(true);
    }

    public virtual void HideInteractionIndicator()
    {
        if (!interactionIndicator)
            Debug.LogWarning(gameObject.name + ".lifePartnerAnim.HideInteractionIndicator(): " + "Warning: interactionIndicator not found. Is it set to desired object in the Inspector?");
        else 
            interactionIndicator.SetActive(false);
    }

    // Use this for initialization
    public virtual void Start ()
    {
        secondsCounter = 0;
        HideInteractionIndicator();

        // If there is no animManager, init stays false and Update tries again every frame.
        Initialize();
    }
	
    // Used to finish viewing your selection.
    public virtual void Initialize()
    {
        Debug.Log(gameObject.name + ".lifePartnerAnim.Initialize(): " + "Starting.");

        // Ready to start/load and view the selected scene.
        if (GetComponent(typeof(animManager)))
            (GetComponent(typeof(animManager)) as animManager).playAnim(idleAnimName);
        else
        {
            Debug.LogWarning(gameObject.name + ".lifePartnerAnim.Update(): " + "Warning: No animManager script found on object.");
            return;
        }

        init = true;
    }

	// Update is called once per frame
	public virtual void Update ()
	{
        // If the game isn't paused...
        if (Time.timeScale == 0)
            return;

        // If we're not dead, track our time/score and begin countdown until we are dead...
        if (!dead)
        {
            // If we haven't initialized yet, try again.
            if (!init)
                Initialize();

            // Else determine score.
            else
            {
                // Only the time since the last whole second is kept; any extra beyond a second is
                // dropped when the counter is reset.
                secondsCounter += Time.deltaTime;
                
                // Add a second every time the timer goes over a second.
                if (secondsCounter >= 1)
                {
                    secondsAlive++;         // Track seconds since scout was deployed.

                    // Accumulate total lifetime scout airtime.
                    if (achievementSys.Get())
                        achievementSys.Get().stats.lpTotalSecondsAlive++;

                    // Accumulate total scout airtime in this level.
                    if (achievementSys.Get())
                        achievementSys.Get().stats.levelPigeonAirtime++;
                    
                    secondsCounter = 0;
                    
                    // Track maximum time 
                    if (achievementSys.Get() && secondsAlive > achievementSys.Get().stats.lpMaxSecondsAlive)
                    {
                        achievementSys.Get().stats.lpMaxSecondsAlive = secondsAlive;
                        achievementSys.Get().stats.lpMaxSecondsAliveName = gameController.scoutName;
                    }
                }
            }
            
        }

        // Else we are dead, so prepare to burn...
        else
        {
            deathTimer += Time.deltaTime;

            // Wait long enough to see the spike explode and to let the scout turn red.
            if (deathTimer >= deathTime)
			    StartCoroutine(FinalizeDeath());

            // Else call OnKill, which will prepare actual deletion.
            else
                if (dead && !isDead)
                    OnKill();
        }
	}

    // This might lead to a double call to OnKill, unsure. Now OnKill has a check to prevent this.
    public virtual void Kill()
    {
        Debug.Log(gameObject.name + ".lifePartnerAnim.Kill(): " + "Killing.");
        // Setting dead makes Update begin the death countdown on the next frame.
        dead = true;

        // Add some gravity away from the ground to make bird appear to list with its death wounds.
        if (gameObject.rigidbody)
        {
            // A downward velocity, pushing down at deathGravity units per second.
            float newGrav = -1 * deathGravity;
            Vector3 localVel = gameObject.rigidbody.velocity;
            gameObject.rigidbody.velocity = new Vector3(localVel.x, newGrav, localVel.z);
        }
    }

    // Used after a kill to tell the game it's lost and reset to checkpoint.
    public virtual void OnKill ()
    {
        // Don't execute this code more than once otherwise gameplay behavior is wacky due to muliple lives being shown, messed up physics, etc.
        if (!dead)
            Kill();
        else
        {
            Debug.Log(gameObject.name + ".lifePartnerAnim.OnKill(): " + "Dying.");

            BirdMovement.enabled = false;                               // Stop trying to move the bird toward the mouse now that it's dead.

            if (gameObject.rigidbody)
            {
                gameObject.rigidbody.useGravity = true;                 // Turn on gravity.
                // A sideways push to the left, scaled by killForce.
                gameObject.rigidbody.AddForce(new Vector3(-0.2f,0,0) * killForce);

                // Given back before the bird falls; with inputStop cleared, birdMovement would
                // stop the bird anyway.
                gameController.inputStop = false;                       // Give player back input control before the scout drifts down. It might hide things the player wants to click (such as Restart Level in Zephyr Gate).
            }
            else
                Debug.LogWarning(gameObject.name + ".lifePartnerAnim.OnKill: " + "Warning: No rigidbody found on object.");

            // Play the scoutDeath audio sample.
            if (!NewPlayerSounds.Get())
                Debug.LogWarning("lifePartnerAnim : " + "NewPlayerSounds.Get not found.");
            else
                NewPlayerSounds.Get().PlayScoutDeath();

            // Play the death animation.
            if (GetComponent(typeof(animManager)))
                (GetComponent(typeof(animManager)) as animManager).playAnim(deathAnimName);
            else
            {
                Debug.LogWarning(gameObject.name + ".lifePartnerAnim.OnKill: " + "Warning: No animManager script found on object.");
                // Returning here means isDead is never set, so OnKill runs again every frame until
                // the timer finishes.
                return;
            }

            // Stop following the bird.
            if (gameController.Get().plxFollowPlayer)
            {
                if (gameController.Get().plxFollowPlayer.GetComponent(typeof(plxFollowObject)))
                    (gameController.Get().plxFollowPlayer.GetComponent(typeof(plxFollowObject)) as plxFollowObject).target = gameController.player;
            }
			
            if (listener)
            {
                // The listener moves back to the player and becomes its child, so it follows the
                // player after the bird is destroyed.
                listener.transform.position = gameController.player.transform.position;
                listener.transform.parent = gameController.player.transform;
            }

            // Keep track of how many times the Partner died.
            if (achievementSys.Get())
                achievementSys.Get().stats.lpTimesDied++;

            // Set last, after the death count goes up, so the death setup runs only once.
            isDead = true;
        }
    }

    public virtual IEnumerator FinalizeDeath()
    {   
        Debug.Log(gameObject.name + ".lifePartnerAnim.death(): " + "Destroying.");
        
        // Update minimum scout deployment time if it's the first scout killed.
        if (achievementSys.Get() && achievementSys.Get().stats.lpMinSecondsAlive == 0)
        {
            achievementSys.Get().stats.lpMinSecondsAlive = secondsAlive;
            achievementSys.Get().stats.lpMinSecondsAliveName = gameController.scoutName;
        }

        // This also counts a death before the first whole second, which could make the minimum 0.
        if (achievementSys.Get() && secondsAlive < achievementSys.Get().stats.lpMinSecondsAlive)
        {
            achievementSys.Get().stats.lpMinSecondsAlive = secondsAlive;
            achievementSys.Get().stats.lpMinSecondsAliveName = gameController.scoutName;
        }
        
        // Static flag telling fireProjectile that the scout has died.
        fireProjectile.scoutDead = true;
	
        yield return new WaitForEndOfFrame();
        Destroy(gameObject);
    }

    // Return to player inventory if we collide with player.
    public virtual IEnumerator ReturnToPlayerInventory(GameObject entity)
    {
        // Undoes the deployment: fires are allowed again, input is restored, the camera and
        // listener go back to the player, and the scout count is reset.
        Debug.Log(gameObject.name + ".lifePartnerAnim.playerInventory(): " + "returning.");

        // Allow output again.
        (gameController.player.GetComponent(typeof(fireProjectile)) as fireProjectile).scoutDeployed = false;

        gameController.inputStop = false;

        // Restore player control.
        (gameController.player.GetComponent(typeof(RaycastCharacterController)) as RaycastCharacterController).enabled = true;

        // Restore the player listener and position.
        if (gameController.Get().plxFollowPlayer)
        {
            if (gameController.Get().plxFollowPlayer.GetComponent(typeof(plxFollowObject)))
                (gameController.Get().plxFollowPlayer.GetComponent(typeof(plxFollowObject)) as plxFollowObject).target = gameController.player;
        }
			
        if (listener)
        {
            listener.transform.position = gameController.player.transform.position;
            listener.transform.parent = gameController.player.transform;
        }

        // Reset before the one-frame wait and the destroy.
        fireProjectile.scoutCount = 0;

        yield return new WaitForEndOfFrame();
        Destroy(gameObject);
    }

	// If collision with us...
	public virtual void OnCollisionEnter (Collision other)
	{
        // If we've collided with the ground, give up and die.
        if (gameObject.rigidbody.useGravity)
        {
            print("LifePartner collided with ground. Destroying.");
            StartCoroutine(FinalizeDeath());
        }

        // Else we are colliding only with the roof or similar...
        else
        {
		    // Enemy and player checks rely on tags. Spikes and weapons are matched by exact object
		    // name and only when untagged.
		    if (other.gameObject.tag != "Untagged")
            {
                // Option: If we hit an enemy, die, so the player gets hurt and has to restart the stage.
                if (other.gameObject.tag == "Enemy" || other.gameObject.tag == "EnemyZap" || other.gameObject.tag == "EnemyBoss")
                {
                    print("LifePartner collided with enemy. Killing.");
                    Kill();
                }

                // If we hit the player, return to the player.
                else if (other.gameObject.tag == "playerCollider")
                {
                    print("LifePartner collided with player. Returning.");
                    // Assumes the player collider has a PlayerCollision component; without one
                    // this throws.
                    PlayerCollision col = other.gameObject.GetComponent(typeof(PlayerCollision)) as PlayerCollision;
                    StartCoroutine(ReturnToPlayerInventory(col.playerObject));
                }
            }
            else if (other.gameObject.name == "SpikePrefab" || other.gameObject.name == "butcherWeapon1" || other.gameObject.name == "butcherWeapon2")
            {
                print("LifePartner collided with spikes. Killing.");
                Kill();
            }
            else
                print("LifePartner collided with unknown. Skipping.");
        }
	}

}
