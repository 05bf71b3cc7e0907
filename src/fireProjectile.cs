/*
 * Reads fire input each frame and turns it into one of four player tools picked by the current
 * firemode: a laser shot pushed toward the mouse, a teleporter that stays at the fire point and
 * turns toward the mouse, a robot platform that is spawned once and then paused or resumed, or a
 * scout that the camera and audio listener can switch to. LateUpdate checks input and the rate
 * limit kept in timeSinceFiring, then calls fire(). fire() checks the aim angle against the facing
 * direction and hands off to fireLaser, fireTele, deployRobot or deployScout. SetFiremode changes
 * the mode only when the gameController flag for that tool is set, then refreshes the gun bones,
 * pose, game mouse and button highlights. The static mouseOff, scoutCount and scoutDead and
 * gameController.inputStop are shared across instances and link the scout flow in LateUpdate with
 * the cooldown run by Update.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class fireProjectile : MonoBehaviour {
	
	public firemodes firemode = firemodes.none;
	/// <summary>
	/// Shared by all instances: set false while the fire button is held in teleporter or press-only
	/// laser mode and true on release; Update destroys teleSpawn whenever it is true, so a
	/// teleporter only lasts while the button is held.
	/// </summary>
	static public bool mouseOff = true;
	
	public string InputAxis = "Fire1";

    public string joyInputAxis = "Joy Fire1";

	public bool teleport;
	
	//"Inactive" OR "Dead" projectile
	public GameObject Projectile ;
	public GameObject teleProjectile;
	public GameObject roboProjectile;
	public GameObject scoutProjectile;
	public GameObject scoutEntity;
	/// <summary>
	/// Set true when deployScout spawns a scout and cleared when LateUpdate handles scoutDead;
	/// while true, deployScout spawns nothing.
	/// </summary>
	public bool scoutDeployed = false;
	
	//where the projectile would spawn from when fired
	public GameObject FirePosition;
	/// <summary>
	/// Bone looked up on skeleton in Start, and again on the animManager skeleton in fire() if
	/// FirePosition is still unset.
	/// </summary>
	public string FirePositionName;

	public GameObject AimPosition;
	
	//The minimum time to wait after firing before firing agian.
	//This regulates players firing rate.
	
	public float rateOfFire = 1;
	
	/// <summary>
	/// Minimum seconds between laser shots, compared against timeSinceFiring; rateOfFire applies to
	/// the teleporter and to the held-button branch instead.
	/// </summary>
	public float rateOfFireLaser = 1;
	/// <summary>
	/// When true the laser fires only on the frame the button goes down, not while it is held.
	/// </summary>
	public bool useMouseOffLaser = true;
	
	//The speed of the projectile
	
	public float muzzleVelocity = 1500F;
	
	//the number of projectiles to fire
	
	public int numProjectilesToFire = 1;
	
	//the maximum number of degrees the projectile would travel off
	
	public float SpreadAngle = 1;
	
	//generate debug information for this script
	
	public bool debugBehavior = false;
	
	//keep track of how much time has elapsed since firing
	
	private float timeSinceFiring;
	
	//the current spread of the firing angle
	
	private float spread;
	/// <summary>
	/// Normalized direction computed in fire() for each shot; fireLaser reads this field, so it
	/// must be set before fireLaser runs.
	/// </summary>
	public Vector3 aimAtMouse;

    public string controllerTag = "GameController";
    /// <summary>
    /// Static and assigned in every Awake, so the value from the last Awake to run is the one kept.
    /// </summary>
    static public GameObject controller;

    /// <summary>
    /// Filled in Awake in the order of the names that were found; the array must already have
    /// enough slots, and a missing name shifts every later button down one index.
    /// </summary>
    public UISlicedSprite[] FiremodeButtons;
    public string[] FiremodeButtonsName;
    public Color onColor;
    public Color offColor;


    //For checking if player is pointing at their current facing Direction
    public float angle = 0.0f;
    /// <summary>
    /// Degrees the aim may rise above horizontal on the facing side; minAngle is the same limit
    /// below it.
    /// </summary>
    public float maxAngle = 45;
    public float minAngle = 45;
    public int pose = 0; //this'll store the firemode as a int
    public bool canFire = true;
    /// <summary>
    /// 0 when the skeleton faces right (positive x scale), 1 when it faces left or the scale is
    /// zero; keeps its last value if skeletonTransform is unset.
    /// </summary>
    public int d = 0;
    public Vector3 teleRay = new Vector3(0, 0, 0);
    public bool act = false;
    public bool act1 = false;
    public GameObject teleObject;
    public RaycastHit hit;
    public Vector3 colHit = new Vector3(0, 0, 0);
    public GameObject player;
	
	public bool scoutTest = false;
	/// <summary>
	/// Counts scout button presses: an odd count switches the view to the scout and an even count
	/// switches back. Reset to 0 while another mode is active and when the scout dies.
	/// </summary>
	static public int scoutCount = 0;
	/// <summary>
	/// While true, LateUpdate resets all scout state each frame; Update clears it only when the
	/// cooldown ends.
	/// </summary>
	static public bool scoutDead = false;

    //spawn item references
    public GameObject teleSpawn;
    /// <summary>
    /// The live robot, if there is one; deployRobot toggles its pause state instead of spawning a
    /// second robot.
    /// </summary>
    public GameObject robotSpawn;

	/// <summary>
	/// Moved and parented to the scout on entering scout view and back to the player on leaving, so
	/// sound follows whichever one the camera shows.
	/// </summary>
	public GameObject listener;

    public SmoothMoves.BoneAnimation skeleton;
    public Transform skeletonTransform;

    public PlayerAnimationManager pam;
    public string mtgunBoneName = "Gun";
    public string raygunBoneName = "Gun2";

    /// <summary>
    /// While active, Update adds frame time to scoutCooldownAcc until it passes
    /// scoutCooldownDuration in seconds, and fire() skips deployScout.
    /// </summary>
    public bool scoutCooldownActive = false;
    public float scoutCooldownAcc = 0.0f;
    public float scoutCooldownDuration = 10.0f;
    public uiCooldownButton scoutCooldownButton;
    public string scoutCooldownButtonTag = "scoutButton";

    // Use this for initialization
    public virtual void Awake()
    {
        // Shared static looked up once per instance by tag.
        controller = GameObject.FindWithTag(controllerTag);
        int i = 0;
        // i advances only for names found in the scene, so entries are packed with no gaps.
        foreach (string firemodeButtonName in FiremodeButtonsName)
            if (GameObject.Find(firemodeButtonName))
            {
                FiremodeButtons[i] = (UISlicedSprite)GameObject.Find(firemodeButtonName).GetComponent(typeof(UISlicedSprite));
                i++;
            }
    }

	public virtual void Start()
	{
		// If the button is missing here, StartCooldownIndicator and StopCooldownIndicator search
		// for it again later.
		if(!GameObject.FindGameObjectWithTag(scoutCooldownButtonTag))
			print ("fireProjectile.Start():  WARNING: Couldn't find scoutCooldownButton.");
		else
			scoutCooldownButton = (uiCooldownButton)GameObject.FindGameObjectWithTag(scoutCooldownButtonTag).GetComponent(typeof(uiCooldownButton));
		
		
        // skeleton must be assigned. If the bone is not found, any FirePosition set in the
        // Inspector is kept.
        if (skeleton.GetBoneTransform(FirePositionName))
            FirePosition = skeleton.GetBoneTransform(FirePositionName).gameObject;
        if (!FirePosition)
            print("fireProjectile.Start():  WARNING: Couldn't find fire position.");

        timeSinceFiring = 0;
        canFire = true;
        // Highlights the button for the starting firemode.
        UpdateGUI();
    }

    // Update is called once per frame
    public virtual void Update()
    {
        //To prevent from firing anything when the game is paused.
        if (Time.timeScale == 0)
            return;

        // Once the goal is hit, teleporter cleanup and the cooldown stop advancing.
        if(gameController.Get().goalHit)
            return;

        // mouseOff turns true when the button is released, so the held teleporter is removed that
        // frame.
        if (teleSpawn && mouseOff) //destroy if using mouse and on teleporter mode.
            Destroy(teleSpawn);
		
		if(scoutCooldownActive)
		{
			scoutCooldownAcc += Time.deltaTime;
			
			// Called every frame of the cooldown, but it only acts once because it checks the
			// button's cooldown flag.
			StartCooldownIndicator();
			
			// Strictly greater: with a duration of 10 and 0.02 s frames, the cooldown ends on the
			// frame where the accumulator reaches about 10.02.
			if(scoutCooldownAcc > scoutCooldownDuration)
			{
				scoutCooldownAcc = 0;
				scoutDead = false;
				scoutCooldownActive = false;
				StopCooldownIndicator();
			}
		}
    }

	/// <summary>
	/// Finds the button lazily, then sets its label and timing once per cooldown and marks it
	/// counting.
	/// </summary>
	public virtual void StartCooldownIndicator ()
	{
		if(!scoutCooldownButton && GameObject.FindGameObjectWithTag(scoutCooldownButtonTag))
			scoutCooldownButton = (uiCooldownButton)GameObject.FindGameObjectWithTag(scoutCooldownButtonTag).GetComponent(typeof(uiCooldownButton));
		
		if(scoutCooldownButton && !scoutCooldownButton.cooldown)
		{
			ResetCooldownIndicator();
			scoutCooldownButton.cooldown = true;			
		}
	}
	
	/// <summary>
	/// Resets the label only if the button was counting, then clears its flag so a later
	/// StartCooldownIndicator can set it up again.
	/// </summary>
	public virtual void StopCooldownIndicator ()
	{
		if(!scoutCooldownButton && GameObject.FindGameObjectWithTag(scoutCooldownButtonTag))
			scoutCooldownButton = (uiCooldownButton)GameObject.FindGameObjectWithTag(scoutCooldownButtonTag).GetComponent(typeof(uiCooldownButton));
		
		if(scoutCooldownButton)
		{
			if(scoutCooldownButton.cooldown)
				ResetCooldownIndicator();
			scoutCooldownButton.cooldown = false;
		}
	}
	
	public virtual void ResetCooldownIndicator()
	{
		// Truncated for the label, so a duration of 10.7 shows 10. Callers must make sure
		// scoutCooldownButton is not null first.
		int seconds = (int)scoutCooldownDuration;
		scoutCooldownButton.SetLabelText(seconds);
		scoutCooldownButton.cdElapsed = 0;
		scoutCooldownButton.cdDuration = scoutCooldownDuration;
	}

    // Update is called once per frame
    public virtual void LateUpdate()
    {
        //To prevent from firing anything when the game is paused.
        if (Time.timeScale == 0)
            return;

        // Checked before timeSinceFiring advances, so time spent paused or after the goal does not
        // count toward the rate limit.
        if (gameController.Get().goalHit)
            return;

        //update the amount of time elapsed since firing
        timeSinceFiring += Time.deltaTime;

        // If there is no gameController, all firing input is skipped.
        if(gameController.Get())
			if (!gameController.inputStop && firemode != firemodes.scout)
			{
				// Leaving scout mode resets the count, so the next scout press is odd and enters
				// scout view.
				scoutCount = 0;
				
				// Re-enabled every frame outside scout mode, which undoes StartGroundCheck
				// disabling it.
				if (gameObject.GetComponent(typeof(RaycastCharacterController)))
		            ((RaycastCharacterController)gameObject.GetComponent(typeof(RaycastCharacterController))).enabled = true;
		
		        if (firemode == firemodes.laser) //for laser (mode 4)
		        {
		            // Press-only laser; the return stops the held-button branch at the end from
		            // firing a second shot.
		            if (useMouseOffLaser)
		            {
						//if the fire button is pressed
		                if (cInput.GetButtonDown(InputAxis) || cInput.GetButtonDown(joyInputAxis))
		                {
		                    // With rateOfFireLaser at 1, a press 0.6 s after the last shot fires
		                    // nothing and leaves the timer running.
		                    if (timeSinceFiring >= rateOfFireLaser)
		                    {
		                        fire();
		                        timeSinceFiring = 0; //reset
		                    }
		                    mouseOff = false;
		                }
		                else if (cInput.GetButtonUp(InputAxis) || cInput.GetButtonUp(joyInputAxis))
		                {
		                    mouseOff = true;
		                }
		                return;
		            }
		            else
		            {
		                // On the press frame both this check and the next are true; the first
		                // resets timeSinceFiring to 0, so the second fires again only when
		                // rateOfFireLaser is 0 or less.
		                if (cInput.GetButton(InputAxis) || cInput.GetButton(joyInputAxis))
		                    if (timeSinceFiring >= rateOfFireLaser)
		                    {
		                        fire();
		                        timeSinceFiring = 0; //reset
		                    }

		                if (cInput.GetButtonDown(InputAxis) || cInput.GetButtonDown(joyInputAxis))
		                {
		                    if (timeSinceFiring >= rateOfFireLaser)
		                    {
		                        fire();
		                        timeSinceFiring = 0; //reset
		                    }

		                    // In this branch useMouseOffLaser is false, so both press and release
		                    // leave mouseOff true.
		                    if (useMouseOffLaser) mouseOff = false;
		                    else if (!mouseOff)
		                        mouseOff = true;
		                }
		                else if (cInput.GetButtonUp(InputAxis) || cInput.GetButtonUp(joyInputAxis))
		                    if (useMouseOffLaser) mouseOff = true;
		                    else if (!mouseOff)
		                        mouseOff = true;

		                return;
		            }
		        }
		
		
		        // Fires once per press, limited by rateOfFire. Holding keeps mouseOff false so the
		        // teleporter survives Update; release destroys it.
		        if (firemode == firemodes.teleporter)
		        {
		            if (cInput.GetButtonUp(InputAxis) || cInput.GetButtonUp(joyInputAxis))
		            {
		                mouseOff = true;
		            }
		            else if (cInput.GetButtonDown(InputAxis) || cInput.GetButtonDown(joyInputAxis))
		            {
		                if (timeSinceFiring >= rateOfFire)
		                {
		                    fire();
		                    timeSinceFiring = 0; //reset
		                }
		                mouseOff = false;
		            }
		            return;
		        }
		
		        // Any other mode fires repeatedly while the button is held, at most once every
		        // rateOfFire seconds.
		        if (cInput.GetButton(InputAxis) || cInput.GetButton(joyInputAxis))
		            if (timeSinceFiring >= rateOfFire)
		            {
		                fire();
		                timeSinceFiring = 0; //reset
		            }
			}
			else if (firemodes.scout == firemode)
			{
				// fire() runs before the parity check. On the first press inputStop is still
				// false, so deployScout can spawn. On the second press inputStop is already true
				// and deployScout returns at once.
				if (cInput.GetButtonDown(InputAxis) || cInput.GetButtonDown(joyInputAxis))
		        {
					scoutCount++;
		            fire();
					
					// Count 1 enters scout view, 2 returns to the player, 3 enters again without
					// spawning, since a scout already exists.
					if(scoutCount % 2 != 0)
					{
						// Blocks every fire method and the non-scout input branch above until the
						// player switches back or the scout dies.
						gameController.inputStop = true;
						
						// Text is drawn 1 unit right of and 5 units above the player.
						if(scoutDeployed)
		               	 gameController.Get().drawText(new Vector3(gameObject.transform.position.x + 1,gameObject.transform.position.y + 5,gameObject.transform.position.z), gameController.scoutName);
						
						if(Camera.main.GetComponent(typeof(revCamera)))
							((revCamera)Camera.main.GetComponent(typeof(revCamera))).EnableFollowScout(scoutEntity);
						if(gameController.Get().plxFollowPlayer && gameController.Get().plxFollowPlayer.GetComponent(typeof(plxFollowObject)))
							((plxFollowObject)gameController.Get().plxFollowPlayer.GetComponent(typeof(plxFollowObject))).target = scoutEntity;
						
						if(scoutEntity)
						{
							// The scout must have a lifePartnerAnim component, since the cast
							// result is used without a check.
							listener.transform.position = scoutEntity.transform.position;
							listener.transform.parent = scoutEntity.transform;
							
							((lifePartnerAnim)scoutEntity.GetComponent(typeof(lifePartnerAnim))).listener = listener;
						}
						
						if(!NewPlayerSounds.Get())
			                Debug.LogWarning("fireProjectile : NewPlayerSounds.Get() not found.");
				        else
				            NewPlayerSounds.Get().PlayScoutSummon();
				        
				        // Disables the player's controller once the player lands, so the player
				        // stays put while the scout is controlled.
				        StartCoroutine(StartGroundCheck());
				        
					}
					else
					{
						// Even press: input, camera, parallax target, listener and movement all go
						// back to the player.
						gameController.inputStop = false;
						
						if(Camera.main.GetComponent(typeof(revCamera)))
							((revCamera)Camera.main.GetComponent(typeof(revCamera))).DisableFollowScout();
						if(gameController.Get().plxFollowPlayer && gameController.Get().plxFollowPlayer.GetComponent(typeof(plxFollowObject)))
							((plxFollowObject)gameController.Get().plxFollowPlayer.GetComponent(typeof(plxFollowObject))).target = gameController.player;
						
						listener.transform.position = gameObject.transform.position;
						listener.transform.parent = gameObject.transform;
						
						if(gameObject.GetComponent(typeof(RaycastCharacterController)))
		            		((RaycastCharacterController)gameObject.GetComponent(typeof(RaycastCharacterController))).enabled = true;
						
						if(!NewPlayerSounds.Get())
			                Debug.LogWarning("fireProjectile : NewPlayerSounds.Get() not found.");
				        else
				            NewPlayerSounds.Get().PlayScoutSummon();
					}
		        }
			}

		// Runs every frame while scoutDead is true, whatever the mode, and keeps re-setting
		// scoutCooldownActive until Update ends the cooldown and clears scoutDead.
		if (scoutDead)
		{
			gameController.inputStop = false;
			scoutDeployed = false;
			scoutEntity = null;
			scoutCount = 0;
			
			scoutCooldownActive = true; //start the cooldown.
			
			if(gameController.Get().plxFollowPlayer && gameController.Get().plxFollowPlayer.GetComponent(typeof(plxFollowObject)))
					((plxFollowObject)gameController.Get().plxFollowPlayer.GetComponent(typeof(plxFollowObject))).target = gameController.player;
			
			if(gameObject.GetComponent(typeof(RaycastCharacterController)))
		    	((RaycastCharacterController)gameObject.GetComponent(typeof(RaycastCharacterController))).enabled = true;
		}
    }

    /// <summary>
    /// Checks grounding every 0.1 s, then waits for the end of that frame before disabling the
    /// controller; ends at once if the object has no RaycastCharacterController.
    /// </summary>
    public virtual IEnumerator StartGroundCheck()
    {
        if (gameObject.GetComponent(typeof(RaycastCharacterController)))
        {
            RaycastCharacterController rcc = ((RaycastCharacterController)gameObject.GetComponent(typeof(RaycastCharacterController)));

            while (true)
            {
                bool isGrounded = rcc.IsGrounded(rcc.groundedLookAhead,true);
                if (isGrounded)
                {
                    yield return new WaitForEndOfFrame();
                    ((RaycastCharacterController)gameObject.GetComponent(typeof(RaycastCharacterController))).enabled = false;
                    
                    yield break;
                }
                else
                    yield return new WaitForSeconds(0.1f);
            }
        }
    }

    //Update any gui controls (AI and actual) that are needed.
    public virtual void UpdateGUI()
    {

        // Every button is turned off first, so only the current mode's button ends up lit.
        foreach (UISlicedSprite mouseButton in FiremodeButtons)
            if (mouseButton)
                mouseButton.color = offColor;

        // FiremodeButtons is indexed by the enum value (none=0, teleporter=1, scout=2, robot=3,
        // laser=4), so the array needs at least five slots or this line throws for higher modes.
        if (FiremodeButtons[(int)firemode])
            FiremodeButtons[(int)firemode].color = onColor;
    }

    //function that launches the projectile
    public virtual void fire()
    {
        // Fallback lookup through animManager, which must exist on this object when FirePosition
        // is unset.
        if (!FirePosition)
        {
            if (((animManager)gameObject.GetComponent(typeof(animManager))).skeleton.GetBoneTransform(FirePositionName))
                FirePosition = ((animManager)gameObject.GetComponent(typeof(animManager))).skeleton.GetBoneTransform(FirePositionName).gameObject;
            if(!FirePosition)
            print("Couldn't find fire position");
        }
		
        // In none mode a press does nothing.
        if (firemodes.none != firemode)
        {
            // Robot and scout are handled before the aim check, so they work wherever the mouse
            // points. With no robot unlocked, control falls through, and the loop below also does
            // nothing.
            if (firemodes.robot == firemode)
            {
                if (gameController.hasRobot)
                {
                    deployRobot();
                    return;
                }
            } else if (firemodes.scout == firemode && gameController.hasScout)
            {
				if(!scoutCooldownActive)
                	deployScout();

                return;
            }

            // Angle from the fire point, or from this object, to the mouse; it is measured against
            // degree limits below.
            angle = gMath.GetAngle2D((FirePosition ? FirePosition.transform : transform).position, mouseMovement.Get().GetPos3D());
			
            if(skeletonTransform)
			if (skeletonTransform.localScale.x > 0) d = 0;
            else if (skeletonTransform.localScale.x < 0) d = 1;
            else d = 1;

            // Facing left, with maxAngle 45: an angle of 150 is not below 135, so it may fire; 120
            // is blocked.
            if (d == 1)
            {
                if (angle > 0 && angle < 180 - maxAngle)
                    canFire = false;
                else if (angle < 0 && angle > -180 + minAngle)
                    canFire = false;
                else
                    canFire = true;
            }
            else
            {
                // Facing right, firing is allowed only from -minAngle to maxAngle inclusive.
                if (angle > maxAngle)
                    canFire = false;
                else if (angle < -minAngle)
                    canFire = false;
                else
                    canFire = true;
            }

            if (canFire)
                for (int i = 0; i < numProjectilesToFire; i++)
                {
                    // The same random offset is added to both the x and y distance in world units
                    // before normalizing; with the mouse 10 right, a spread of 1 gives (11, 1),
                    // about (0.995, 0.090). The z term is this object's z.
                    spread = gMath.rngF(-SpreadAngle, SpreadAngle);
                    aimAtMouse = new Vector3(
                        mouseMovement.Get().GetX() - (FirePosition ? FirePosition.transform : transform).position.x + spread,
                        mouseMovement.Get().GetY() - (FirePosition ? FirePosition.transform : transform).position.y + spread,
                        transform.position.z);
                    aimAtMouse.Normalize();

                    if (firemodes.teleporter == firemode)
                    {
                        // Each pass starts a coroutine, but fireTele spawns only while teleSpawn
                        // is empty, and the first one assigns it before yielding.
                        if (gameController.hasTeleporter) StartCoroutine(fireTele());
                    }
                    else if (firemodes.robot == firemode)
                    {
                        if (gameController.hasRobot)
                            deployRobot();
                    }
                    else if (firemodes.laser == firemode)
                    {
                        if (gameController.hasLaser) fireLaser();
                    }
                    else break;
                }

        }
    }

    //function that launches the projectile
    public virtual void fireLaser()
    {
        // Does nothing while scout view holds inputStop.
        if (gameController.inputStop == true)
            return;

        if (debugBehavior)
            print("Firing projectile: " + Projectile.name);
		
		GameObject spawnedProjectile = null;
        if (FirePosition)
        {
            if (achievementSys.Get())
                achievementSys.Get().stats.rayShots++;

            // Spawned with no rotation; the direction comes only from the force added below.
            spawnedProjectile = ((GameObject)Instantiate(Projectile, new Vector3(FirePosition.transform.position.x, FirePosition.transform.position.y, FirePosition.transform.position.z), Quaternion.identity));
        }
        else
        {
            if (achievementSys.Get())
                achievementSys.Get().stats.rayShots++;

            spawnedProjectile = ((GameObject)Instantiate(Projectile, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity));
        }
		
		// Records this object as the shooter when the prefab carries projectileSource.
		if(spawnedProjectile.GetComponent(typeof(projectileSource)))
			((projectileSource)spawnedProjectile.GetComponent(typeof(projectileSource))).SetSource(gameObject);
		
		// With aimAtMouse (0.6, 0.8) and muzzleVelocity 1500, the force is (900, 1200).
		if(spawnedProjectile.rigidbody)
        	spawnedProjectile.rigidbody.AddForce(aimAtMouse * muzzleVelocity);

        // Tells the enemy spawner on the gameController that a laser shot happened.
        if (gameController.Get() && gameController.Get().GetComponent(typeof(enemySpawner)))
            ((enemySpawner)gameController.Get().GetComponent(typeof(enemySpawner))).OnRayShot();

        if(!NewPlayerSounds.Get())
			Debug.LogWarning("fireProjectile : NewPlayerSounds.Get() not found.");
        else
            NewPlayerSounds.Get().PlayLaser();

        return;
    }

    //Function that launches the teleporter
    public virtual IEnumerator fireTele()
    {
        if (gameController.inputStop == true)
            yield break;

        if (debugBehavior)
            print("Firing projectile: " + teleProjectile.name);

        // Only one teleporter exists at a time; while teleSpawn is set, a call ends with no
        // effect.
        if (!teleSpawn)
        {
            if (FirePosition)
            {
                if (achievementSys.Get())
                    achievementSys.Get().stats.teleShots++;

                teleSpawn = ((GameObject)Instantiate(teleProjectile, new Vector3(FirePosition.transform.position.x, FirePosition.transform.position.y, FirePosition.transform.position.z), Quaternion.identity));

                teleSpawn.transform.localEulerAngles = new Vector3(teleSpawn.transform.localEulerAngles.x, teleSpawn.transform.localEulerAngles.y, angle);

                // Every 0.1 s the teleporter snaps to the fire point and rotates its z to the
                // mouse angle. The loop leaves only when the goal is hit and skips its work while
                // Update has destroyed teleSpawn.
                while (true)
                {
                    if (gameController.Get().goalHit)
                    {
                        Destroy(teleSpawn);
                        break;
                    }

                    if (teleSpawn)
                    {
                        if (teleSpawn.transform.position != FirePosition.transform.position)
                            teleSpawn.transform.position = FirePosition.transform.position;

                        angle = gMath.GetAngle2D(FirePosition.transform.position, mouseMovement.Get().GetPos3D());
                        teleSpawn.transform.localEulerAngles = new Vector3(teleSpawn.transform.localEulerAngles.x, teleSpawn.transform.localEulerAngles.y, angle);
                    }

                    yield return new WaitForSeconds(0.1f);
                }
                yield return null;
            }
            else
            {
                if (achievementSys.Get())
                    achievementSys.Get().stats.teleShots++;

                // Same as above, but uses this object's transform when no fire point exists.
                teleSpawn = ((GameObject)Instantiate(teleProjectile, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity));

                teleSpawn.transform.localEulerAngles = new Vector3(teleSpawn.transform.localEulerAngles.x, teleSpawn.transform.localEulerAngles.y, angle);

                while (true)
                {
                    if (gameController.Get().goalHit)
                    {
                        Destroy(teleSpawn);
                        break;
                    }

                    if (teleSpawn)
                    {
                        if (teleSpawn.transform.position != transform.position)
                            teleSpawn.transform.position = transform.position;

                        angle = gMath.GetAngle2D(transform.position, mouseMovement.Get().GetPos3D());
                        teleSpawn.transform.localEulerAngles = new Vector3(teleSpawn.transform.localEulerAngles.x, teleSpawn.transform.localEulerAngles.y, angle);
                    }

                    yield return new WaitForSeconds(0.1f);
                }

                yield return null;
            }
        }
    }

    public virtual void deployRobot()
    {
        if (gameController.inputStop == true)
            return;

        //if the object already exists, pause or resume it.
        if (robotSpawn)
        {
            if (((NewRobotPlatform)robotSpawn.GetComponent(typeof(NewRobotPlatform))).paused)
                ((NewRobotPlatform)robotSpawn.GetComponent(typeof(NewRobotPlatform))).paused = false;
            else
                ((NewRobotPlatform)robotSpawn.GetComponent(typeof(NewRobotPlatform))).paused = true;
        }
        else //otherwise add the robot instance.
        {
            if (debugBehavior)
                print("Firing projectile: " + roboProjectile.name);

            // Local copy that defaults to facing right when skeletonTransform is unset.
            int d = 0;
            if(skeletonTransform)
            if (skeletonTransform.localScale.x > 0) d = 0;
            else if (skeletonTransform.localScale.x < 0) d = 1;
            else d = 1;

            float SpawnOffset = 0; //how many Units to Spawn off the player?

            // Spawns 2 units ahead in the facing direction and 1 unit up: from a fire point at (5,
            // 3) facing left, the robot appears at (3, 4).
            if (d == 0)
                SpawnOffset = 2;
            else
                SpawnOffset = -2;

            if (FirePosition)
                robotSpawn = (GameObject)(Instantiate(roboProjectile, new Vector3(FirePosition.transform.position.x + SpawnOffset, FirePosition.transform.position.y + 1, FirePosition.transform.position.z), Quaternion.identity));
            else
                robotSpawn = (GameObject)(Instantiate(roboProjectile, new Vector3(transform.position.x + SpawnOffset, transform.position.y + 1, transform.position.z), Quaternion.identity));
			
			// Counts only new spawns, not pause toggles.
			if (achievementSys.Get())
				achievementSys.Get().stats.roboTimesDeployed++;
        }
    }

    public virtual void deployScout()
    {
        if (gameController.inputStop == true)
            return;
		
        // A new scout spawns only when none is deployed; the view switch is handled in LateUpdate.
        if (!scoutDeployed)
        {
            if (debugBehavior)
                print("Firing scout: " + scoutProjectile.name);

            int d = 0;
            if(skeletonTransform)
			if (skeletonTransform.localScale.x > 0) d = 0;
            else if (skeletonTransform.localScale.x < 0) d = 1;
            else d = 1;

            float SpawnOffset = 0; //how many Units to Spawn off the player?

            if (d == 0)
                SpawnOffset = 2;
            else
                SpawnOffset = -2;

            if (FirePosition)
                scoutEntity = (GameObject)(Instantiate(scoutProjectile, new Vector3(FirePosition.transform.position.x + SpawnOffset, FirePosition.transform.position.y + 1, FirePosition.transform.position.z), Quaternion.identity));
            else
                scoutEntity = (GameObject)(Instantiate(scoutProjectile, new Vector3(transform.position.x + SpawnOffset, transform.position.y + 1, transform.position.z), Quaternion.identity));
	
			// Points the parallax follower at the new scout.
			if(gameController.Get().plxFollowPlayer && gameController.Get().plxFollowPlayer.GetComponent(typeof(plxFollowObject)))
				((plxFollowObject)gameController.Get().plxFollowPlayer.GetComponent(typeof(plxFollowObject))).target = scoutEntity;
					
			if(!NewPlayerSounds.Get())
				Debug.LogWarning("fireProjectile : NewPlayerSounds.Get() not found.");
			else
			    NewPlayerSounds.Get().PlayScoutSummon();
            
			if (achievementSys.Get())
				achievementSys.Get().stats.lpTimesDeployed++;
			
            // pam must be assigned, since it is called without a check.
            pam.CharacterAnimationEvent(CharacterState.Scouting);
            scoutDeployed = true;
        }
    }

	public virtual void SetFiremode (firemodes fm)
	{
        // A request for a tool not yet unlocked leaves firemode unchanged, but the code below
        // still runs for the current mode.
        if (fm == firemodes.teleporter && gameController.hasTeleporter)
            firemode = firemodes.teleporter;
        if (fm == firemodes.laser && gameController.hasLaser)
            firemode = firemodes.laser;
        if (fm == firemodes.robot && gameController.hasRobot)
            firemode = firemodes.robot;
		if (fm == firemodes.scout && gameController.hasScout)
			firemode = firemodes.scout;
        if (fm == firemodes.none)
            firemode = firemodes.none;

        // The laser shows the ray gun bone and the teleporter shows the other gun bone; both turn
        // on AimAtMouse and use pose 1.
        if (firemode == firemodes.teleporter || firemode == firemodes.laser)
        {
            if (skeleton)
                if (firemode == firemodes.laser)
                {
                    skeleton.HideBone(raygunBoneName, false);
                    skeleton.HideBone(mtgunBoneName, true);
                }
                else if (firemode == firemodes.teleporter)
                {
                    skeleton.HideBone(raygunBoneName, true);
                    skeleton.HideBone(mtgunBoneName, false);
                }

            if (gameObject.GetComponent(typeof(AimAtMouse)))
                ((AimAtMouse)gameObject.GetComponent(typeof(AimAtMouse))).Toggle(true);

            pose = 1;
            if (pam)
                pam.SetPose((PlayerAnimationManager.pose)pose);
        }
        else
        {
            // The other modes hide both gun bones, stop aiming at the mouse and use pose 0.
            if (skeleton)
            {
                skeleton.HideBone(raygunBoneName, true);
                skeleton.HideBone(mtgunBoneName, true);
            }

            if (gameObject.GetComponent(typeof(AimAtMouse)))
                ((AimAtMouse)gameObject.GetComponent(typeof(AimAtMouse))).Toggle(false);

            pose = 0;
            if (pam)
                pam.SetPose((PlayerAnimationManager.pose)pose);
        }
		
		// The game mouse cursor is shown in every mode except none.
		if(gameController.Get())
		if(gameController.Get().gameMouse) //turn on the game mouse
			if(firemode == firemodes.none)
				gameController.Get().gameMouse.SetActive(false);
			else
				gameController.Get().gameMouse.SetActive(true);
		
		// Refreshes the button highlights to match the resulting mode.
		UpdateGUI();
	}

    public virtual firemodes GetFiremode()
    {
        return firemode;
    }
}
