using UnityEngine;

//HealthManager is a component that both the player and the enemies have

[System.Serializable]
public class healthManager : MonoBehaviour {

	public bool IsPlayer = false;
	public bool debugBehavior = false;//turn on debug output in console

	public float StartingHealth = 1f;
	public float CurrentHealth = 1f;
	public float MaxHealth = 3f;

	public int pointValue;//Value of stat to be sent when get killed.

	private UILabel healthGUI;//Health as text
	public string healthGUIName = "Health_Value";
	
	private GameObject healthSpriteGUI;//normal sprite
	public string healthSpriteGUIName = "Health_Sprite_Container";
	private GameObject healthSpriteGoldGUI;//gold sprite
	public string healthSpriteGoldGUIName = "HealthGold_Sprite_Container";
	private GameObject healthSpriteSmallGUI;//below 2 hearts sprite
	public string healthSpriteSmallGUIName = "HealthSmall_Sprite_Container";
	private GameObject healthSpriteDeadGUI;//sprite dead
	public string healthSpriteDeadGUIName = "HealthDead_Sprite_Container";

	private GameObject controller;
	public string controllerTag = "GameController";

	//used for special enemies that are paired up, when one dies, the other one must go invulnerable.
	public bool enableInvulnerableToDamage = false;//turns this feature on or off.
	public bool invulnerableToDamage = false;
	public float invulnerableToDamageCooldown = 0.0f;//0 will use no cooldown, use invulnerableToDamage=true to go invulnerable without cooldown
	public float invulnerableToDamageCooldownDefault = 1.0f;
	private float invulnerableToDamageAccumulator = 0.0f;
	public bool enableInvulnerableToHeals = false;//turns this feature on or off.
	public bool invulnerableToHeals = false;
	public float invulnerableToHealsCooldown = 0.0f;//0 will use no cooldown, use invulnerableToHeals=true to go invulnerable without cooldown
	public float invulnerableToHealsCooldownDefault = 1.0f;
	private float invulnerableToHealsAccumulator = 0.0f;
	public bool enableInvulnerableToKnockback = false;//turns this feature on or off.
	public bool invulnerableToKnockback = false;
	private float invulnerableToKnockbackCooldown = 0.0f;//0 will use no cooldown, use invulnerableToKnockback=true to go invulnerable without cooldown
	public float invulnerableToKnockbackCooldownDefault = 1.0f;
	private float invulnerableToKnockbackAccumulator = 0.0f;

	//GameAnalytics.
	[System.NonSerialized]
	static string playerDeathEvent = "Death_BETA";
	[System.NonSerialized]
	static string enemyKillEvent = "Kill_BETA";
	[System.NonSerialized]
	static string PlayerDamageEvent = "PlayerDamage_BETA";

	public bool godmode = false;
	private bool godmodeWasEnabled = false;//so we can call Start() multiple times for godmode

	public GameObject damagePrefab;
	public GameObject fireDamagePrefab;
	public GameObject shockDamagePrefab;
	public GameObject zombieDamagePrefab;

	public GameObject corpsePrefab;
	public GameObject fireCorpsePrefab;
	public GameObject shockCorpsePrefab;
	public GameObject zombieCorpsePrefab;

	public GameObject spawn;
	public Vector3 spawnPoint;

	//testing HARD MODE
	public float SavedHealth;

	public virtual void Awake () {
		controller = GameObject.FindWithTag(controllerTag);
		
		// Cooldowns always start from their defaults. The knockback cooldown is private, so only
		// its default can set it.
		invulnerableToHealsCooldown = invulnerableToHealsCooldownDefault;
		invulnerableToDamageCooldown = invulnerableToDamageCooldownDefault;
		invulnerableToKnockbackCooldown = invulnerableToKnockbackCooldownDefault;
		
		//gets the text that represents health
		if (IsPlayer) {
			// Only the player looks up the HUD by object name. Missing objects stay null and
			// LateUpdate skips them.
			if (GameObject.Find(healthSpriteGUIName))
				healthSpriteGUI = GameObject.Find(healthSpriteGUIName);
			else
				print("healthSpriteGUI not found");
			
			if (GameObject.Find(healthSpriteGoldGUIName))
				healthSpriteGoldGUI = GameObject.Find(healthSpriteGoldGUIName);
			else
				print("healthSpriteGoldGUI not found");
			
			if (GameObject.Find(healthSpriteSmallGUIName))
				healthSpriteSmallGUI = GameObject.Find(healthSpriteSmallGUIName);
			else
				print("healthSpriteSmallGUI not found");
			
			if (GameObject.Find(healthSpriteDeadGUIName))
				healthSpriteDeadGUI = GameObject.Find(healthSpriteDeadGUIName);
			else
				print("healthSpriteDeadGUI not found");
			
			if (GameObject.Find(healthGUIName))
				healthGUI = (UILabel) GameObject.Find(healthGUIName).GetComponent(typeof(UILabel));
			else
				print("healthGUI not found");
		}
	}
	public virtual void Start () {
		//safety check for bad data entry
		if(!enableInvulnerableToDamage && invulnerableToDamage) {
			print("healthManager.Start(): USER ERROR: tried to set invulnerableToDamage in Inspector, please set enableInvulnerableToDamage first!");
			invulnerableToDamage = false;
		}
		if(!enableInvulnerableToHeals && invulnerableToHeals) {
			print("healthManager.Start(): USER ERROR: tried to set invulnerableToHeals in Inspector, please set enableInvulnerableToHeals first!");
			invulnerableToHeals = false;
		}
		if(!enableInvulnerableToKnockback && invulnerableToKnockback) {
			print("healthManager.Start(): USER ERROR: tried to set invulnerableToKnockback in Inspector, please set enableInvulnerableToHeals first!");
			invulnerableToKnockback = false;
		}
		
		//overwrites if number is given
		if(!IsPlayer)
			CurrentHealth=StartingHealth;
		else if (GameData.Get().isHardMode) {
			SavedHealth = PlayerPrefs.GetFloat("SavedHealth");
			print ("LoadHealth : HARD: [" + SavedHealth + "]");
			CurrentHealth = SavedHealth;
		}
		else { //normal mode, just load it from inspector
			print ("StartHealth : SOFT: [" + StartingHealth + "]");
			CurrentHealth = StartingHealth;
		}
	}
	
	//soft mode, health is saved regardless per level
	//hard mode, health is saved on player preferences, per game
	public virtual void SaveHealth () {
		// Only the player in hard mode persists health; in every other case this does nothing.
		if (IsPlayer && GameData.Get().isHardMode) {
			print ("SaveHealth : [" + CurrentHealth + "]");
			PlayerPrefs.SetFloat("SavedHealth", CurrentHealth);
			SavedHealth = CurrentHealth;
		}
	}
	
	public virtual void Update () {
		
		//debug
		if(godmode) {
			if(!godmodeWasEnabled) {
				Debug.Log(gameObject.name+".healthManager.Update(): Enabled Godmode");
				enableInvulnerableToDamage = true;
				// A zero cooldown means Update never clears invulnerableToDamage, so godmode lasts
				// until turned off.
				invulnerableToDamageCooldown = 0;
				invulnerableToDamage = true;
				godmodeWasEnabled = true;
			}
		}
		else {
			if(godmodeWasEnabled) {
				Debug.Log(gameObject.name+".healthManager.Update(): Disabled Godmode");
				// Turning godmode off leaves enableInvulnerableToDamage on, so damage cooldowns
				// stay active afterwards.
				enableInvulnerableToDamage = true;
				invulnerableToDamageCooldown = invulnerableToDamageCooldownDefault;
				invulnerableToDamage = false;
				godmodeWasEnabled = false;
			}
		}
		
		//invulnerable go false after cooldown
		if(enableInvulnerableToDamage) {
			if(invulnerableToDamage) {
				// With a cooldown of 0 the flag stays set until code clears it directly.
				if(invulnerableToDamageCooldown > 0) {
					// Time accumulates only while the flag is set and resets to 0 when it expires.
					// At the default of 1.0, invulnerability lasts about one second of game time.
					invulnerableToDamageAccumulator += Time.deltaTime;
					if(invulnerableToDamageAccumulator >= invulnerableToDamageCooldown) {
						invulnerableToDamage = false; //finished invulnerable
						invulnerableToDamageAccumulator = 0;
					}
				}
				else {//zero cooldown implies setting invulnerableToDamage="true" or "false" directly
				}
			}
		}
		else {//user error
			if(invulnerableToDamage) {
				print("healthManager.Update(): USER ERROR: tried to set invulnerableToDamage in Inspector, set enableInvulnerableToDamage first!");
				invulnerableToDamage = false;
			}
		}
		if(enableInvulnerableToHeals) {
			if(invulnerableToHeals) {
				if(invulnerableToHealsCooldown > 0) {
					invulnerableToHealsAccumulator += Time.deltaTime;
					if(invulnerableToHealsAccumulator >= invulnerableToHealsCooldown) {
						invulnerableToHeals = false; //finished invulnerable
						invulnerableToHealsAccumulator = 0;
					}
				}
				else {//zero cooldown implies setting invulnerableToHeals="true" or "false" directly
				}
			}
		}
		else {//user error
			if(invulnerableToHeals) {
				print("healthManager.Update(): USER ERROR: tried to set invulnerableToHeals in Inspector, set enableInvulnerableToHeals first!");
				invulnerableToHeals = false;
			}
		}
		if(enableInvulnerableToKnockback) {
			if(invulnerableToKnockback) {
				if(invulnerableToKnockbackCooldown > 0) {
					invulnerableToKnockbackAccumulator += Time.deltaTime;
					if(invulnerableToKnockbackAccumulator >= invulnerableToKnockbackCooldown) {
						invulnerableToKnockback = false; //finished invulnerable
						invulnerableToKnockbackAccumulator = 0;
					}
				}
				else {//zero cooldown implies setting invulnerableToKnockback="true" or "false" directly
				}
			}
		}
		else {//user error
			if(invulnerableToKnockback) {
				print("healthManager.Update(): USER ERROR: tried to set invulnerableToKnockback in Inspector, set enableInvulnerableToHeals first!");
				invulnerableToKnockback = false;
			}
		}
	}
	public virtual void LateUpdate () {
		//update GUI every frame
		if(healthGUI) {
			healthGUI.text = CurrentHealth.ToString();//set health as text
		}
		
		//Hiding the Sprite GUI, its a choice for the game (used to be yellow color)
		if(healthSpriteGoldGUI)
			healthSpriteGoldGUI.SetActive(false);
		if(healthSpriteGUI)
			healthSpriteGUI.SetActive(false);
		if(healthSpriteSmallGUI)
			healthSpriteSmallGUI.SetActive(false);
		if(healthSpriteDeadGUI)
			healthSpriteDeadGUI.SetActive(false);
		
		// Sprite bands: 0 or less shows dead, (0,2] small, (2,4] normal, (4,MaxHealth] gold.
		// Anything above MaxHealth also shows gold. For example, 3 health shows the normal sprite.
		if(CurrentHealth <= 0) {//hp <= 0
			if(healthSpriteDeadGUI)
				healthSpriteDeadGUI.SetActive(true);
		}
		else if(CurrentHealth <= 2 && CurrentHealth > 0) {
			if(healthSpriteSmallGUI)
				healthSpriteSmallGUI.SetActive(true);
		}
		else if(CurrentHealth <= 4 && CurrentHealth > 2){
			if(healthSpriteGUI)
				healthSpriteGUI.SetActive(true);
		}
		else if(CurrentHealth <= MaxHealth && CurrentHealth > 4){
			if(healthSpriteGoldGUI)
				healthSpriteGoldGUI.SetActive(true);
		}
		else {//invalid, use gold sprite
			if(healthSpriteGoldGUI)
				healthSpriteGoldGUI.SetActive(true);
		}
	}
	
	//Use for pickups
	public virtual void Heal(float amount, GameObject src) {
		// Zero or negative amounts are ignored. A successful heal starts the heal cooldown when
		// that feature is enabled.
		if(!invulnerableToHeals && amount > 0)
		{
			ModHealth(amount, damType.none, src);
			if(enableInvulnerableToHeals)
				invulnerableToHeals = true;
		}
	}
	public virtual void Damage(float amount, float force, damType dt, GameObject src) {
		if(!invulnerableToDamage && amount > 0)
		{
			// Damage is applied before invulnerability is set, so the hit that kills still goes
			// through ModHealth and Die.
			ModHealth(-amount, dt, src);
			if(enableInvulnerableToDamage)
				invulnerableToDamage = true;
			
			//knockback
			if(!invulnerableToKnockback)
				Knockback(force);
			
			//GA.
			if(IsPlayer) {
				if(src)
					GA.API.Design.NewEvent(PlayerDamageEvent+":"+src.name, transform.position);
				else
					GA.API.Design.NewEvent(PlayerDamageEvent+":"+"NOSRC", transform.position);
			}
		}
	}
	
	//used for special NPC's that are non-aggro until damaged
	public virtual void Knockback(float force) {
		int outDir;
		if(!invulnerableToKnockback) {
			if(debugBehavior)
				Debug.Log(gameObject.name+"HealthManager.Knockback(): force of ["+force.ToString("f1")+"].");
			if(IsPlayer) {
				// The player must carry a RaycastCharacterController. Only a direction of -1 or 1
				// changes velocity, anything else leaves it unchanged.
				RaycastCharacterController rchar = (RaycastCharacterController)gameObject.GetComponent(typeof(RaycastCharacterController));
				outDir = rchar.CurrentDirection;
				
				//knockback right
				if(outDir == -1)
				{
					if(debugBehavior)
						Debug.Log(gameObject.name+"HealthManager.Knockback(): knocked right.");
					// Half the force goes to each axis. For example, force 10 gives velocity (5,5)
					// to the right or (-5,5) to the left.
					rchar.Velocity = new Vector2(force*0.5f, force*0.5f);
				}
				//knockback left
				else if(outDir == 1)
				{
					if(debugBehavior)
						Debug.Log(gameObject.name+"HealthManager.Knockback(): knocked left.");
					rchar.Velocity = new Vector2(-(force*0.5f), force*0.5f);
				}
			}
			else if(gameObject.GetComponent(typeof(animManager)))
			{
				outDir = 1;
				// A GetDirB result of true gives the rightward push, false the leftward one.
				if(((animManager)gameObject.GetComponent(typeof(animManager))).GetDirB())
					outDir = -1;
			
				//knockback right
				if(outDir == -1)
				{
					if(debugBehavior)
						Debug.Log(gameObject.name+"HealthManager.Knockback(): knocked right.");
					// Enemies need a Rigidbody here; objects with neither the player flag nor an
					// animManager get no push.
					rigidbody.velocity = new Vector3(force*0.5f, force*0.5f, 0);
				}
				//knockback left
				else if(outDir == 1)
				{
					if(debugBehavior)
						Debug.Log(gameObject.name+"HealthManager.Knockback(): knocked left.");
					rigidbody.velocity = new Vector3(-(force*0.5f), force*0.5f, 0);
				}
			}
			
			// Knockback invulnerability starts even when no velocity was applied.
			if(enableInvulnerableToKnockback)
				invulnerableToKnockback = true;
		}
	}
	
	//Execute corpses here now, based on damType:
	public virtual void ModHealth(float amount, damType dt, GameObject src) {
		if(0 < amount) {
			if(dt != damType.none)//heals carry no damage type
				dt = damType.none;
			
			// Healing is capped at MaxHealth. For example, 2 + 2 with a max of 3 gives 3.
			if(CurrentHealth + amount < MaxHealth)
				CurrentHealth+=amount;
			else//can't heal more than max
				CurrentHealth=MaxHealth;
			
			SaveHealth ();
			
			//Play sound
			if(gameObject.GetComponent(typeof(aiSounds)))//ai sounds
			{
				((aiSounds)gameObject.GetComponent(typeof(aiSounds))).PlayHeal();
			}
			else if(gameObject.GetComponent(typeof(NewPlayerSounds)))//player sounds
			{
				((NewPlayerSounds)gameObject.GetComponent(typeof(NewPlayerSounds))).PlayHeal();
			}
		}
		else if(0 > amount && 0 < CurrentHealth) {
			//dead (will not go below 0)
			if(CurrentHealth - amount <= 0) {
				CurrentHealth = 0;//cap at 0
				Die(dt,src);//Death
				return;
			}
			else {
				CurrentHealth+=amount;
				SaveHealth ();
				if (CurrentHealth > 0) {
					//Play sound
					if(gameObject.GetComponent(typeof(aiSounds)))//ai sounds
					{
						((aiSounds)gameObject.GetComponent(typeof(aiSounds))).PlayHurt();
					}
					else if(gameObject.GetComponent(typeof(NewPlayerSounds)))//player sounds
					{
						((NewPlayerSounds)gameObject.GetComponent(typeof(NewPlayerSounds))).PlayHurt();
					}
					
					//Flash special effect.
					if(gameObject.GetComponent(typeof(HitIndicator)))
					{
						((HitIndicator)gameObject.GetComponent(typeof(HitIndicator))).StartFlashing();
					}
					
					//untyped damage counts as physical
					if(dt == damType.none)
						dt = damType.physical;
					
					if(dt == damType.physical)//physical
					{
						if(debugBehavior)
							print ("healthManager.ModHealth(): physical damage");
							if(damagePrefab) {
								spawnPoint = (gameObject.transform.position);
							spawn = Instantiate(damagePrefab, spawnPoint, Quaternion.identity) as GameObject;
							}
					}
					else if(dt == damType.zombie)//zombie
					{
						if(debugBehavior)
							print ("healthManager.ModHealth(): zombie damage");
							if(zombieDamagePrefab) {
								spawnPoint = (gameObject.transform.position);
							spawn = Instantiate(zombieDamagePrefab, spawnPoint, Quaternion.identity) as GameObject;
							}
					}
					else if(dt == damType.fire)//fire
					{
						if(debugBehavior)
							print ("healthManager.ModHealth(): fire damage");
							if(fireDamagePrefab) {
								spawnPoint = (gameObject.transform.position);
							spawn = Instantiate(fireDamagePrefab, spawnPoint, Quaternion.identity) as GameObject;
							}
					}
					else if(dt == damType.shock)//shock
					{
						if(debugBehavior)
							print ("healthManager.ModHealth(): shock damage");
							if(shockDamagePrefab) {
								spawnPoint = (gameObject.transform.position);
							spawn = Instantiate(shockDamagePrefab, spawnPoint, Quaternion.identity) as GameObject;
							}
					}
					else//unknown
					{
						if(debugBehavior)
							print ("healthManager.ModHealth(): unknown damage");
					}
				}
				else {
					CurrentHealth=0;//cap at 0
					Die(dt,src);//Death
					return;
				}
			}
		}
		
		//Save the health if player ModHealth
		if(IsPlayer && controller)
			((gameController)controller.GetComponent(typeof(gameController))).SaveGamePrefs();
	}
	public virtual void SetHealth(float value) {
		// Zero or negative values set health to 0 without calling Die.
		if(0 < value)
			CurrentHealth = value;
		else
			CurrentHealth = 0;// cap at 0
		
		//Save the health if player SetHealth
		if(IsPlayer) {
			if(controller)
				((gameController)controller.GetComponent(typeof(gameController))).SaveGamePrefs();
			SaveHealth ();
		}
	}
	
	public virtual float GetHealth() {
		if(0 >= CurrentHealth)
			return 0;
		return CurrentHealth;
	}
	public virtual float GetHealthAsRatio() {
		if(CurrentHealth >= MaxHealth)//cap upper at 100%
			return 1.0f;
		else if(CurrentHealth <= 0)//cap lower at 0%
			return 0.0f;
		else {
			// For example, 1.5 health out of a max of 3 gives 0.5.
			float ratio = CurrentHealth / MaxHealth;//Ratio is health left out of total
			if(ratio <= 0)
				return 0f;
			return ratio;
		}
	}

	//for the player: player death sound + KillPlayer, for enemies: enemy death sound + Kill
	public virtual void Die(damType dt, GameObject src) {
		if(IsPlayer) {
			//Play player death sound
			if(gameObject.GetComponent(typeof(NewPlayerSounds)))
			{
				((NewPlayerSounds)gameObject.GetComponent(typeof(NewPlayerSounds))).PlayDeath();
			}
			
			//Destroy the teledancer
			Destroy(((fireProjectile)gameController.player.GetComponent(typeof(fireProjectile))).teleSpawn);
			
			// The player death sound and teleSpawn removal happen before the death sequence
			// starts.
			KillPlayer (dt); //deathTimer
			
			GA.API.Design.NewEvent(playerDeathEvent, transform.position);
		}
		else {//For Enemies
			//Play enemy death sound if available
			if(gameObject.GetComponent(typeof(aiSounds)))
			{
				((aiSounds)gameObject.GetComponent(typeof(aiSounds))).PlayDeath();
			}
			Kill (dt,src);
			
			//GA.		//Add GA event for enemy killed.
			GA.API.Design.NewEvent(enemyKillEvent+":"+gameObject.name, transform.position);
		}
	}

	/// <summary>
	/// Returns before scoring or destroying anything while invulnerableToDamage is set, so a paired
	/// enemy survives. By then Die has already played the death sound and sent the kill event.
	/// </summary>
	public virtual void Kill(damType dt, GameObject src) {
		//If this enemy is invulnerable, cancel kill
		if(invulnerableToDamage)
			return;
		
		//increment score
		if(src == gameController.player) {//but dont do this if not the player
			gameController.Get().ModPlayerScore(pointValue);
			
			//stat tracking
			if(achievementSys.Get())
				achievementSys.Get().stats.kills += 1;
			if(achievementSys.Get())
				achievementSys.Get().stats.levelKills += 1;
		}
		
		//Enemy killed.
		if(gameObject.GetComponent(typeof(ai_controller)))//is an ai
		{
			((ai_controller)gameObject.GetComponent(typeof(ai_controller))).KillAI(dt, src); //for specific enemies, they should override 'enemyCorpsePrefab' in its constructor - bc they dont die, the level changes (eddy final fight)
			return;
		}
		//Not an ai
		DestroyActor(gameObject, dt, src);
	}
	public virtual void DestroyActor(GameObject actor, damType dt, GameObject src) {
		if(dt == damType.physical) {
			if(debugBehavior)
				print ("healthManager.DestroyActor(): physical death");
				
				// Only the player's physical kills add to teleKills. Fire kills add to rayKills,
				// shock kills to roboKills, and zombie kills add no per-type stat.
				if(src == gameController.player)
				if(achievementSys.Get())
					achievementSys.Get().stats.teleKills += 1;
					
					if(corpsePrefab) {
						spawnPoint = (actor.transform.position);
					spawn = Instantiate(corpsePrefab, spawnPoint, Quaternion.identity) as GameObject;
					}
				Destroy(actor);
		}
		else if(dt == damType.zombie) {
			if(debugBehavior)
				print ("healthManager.DestroyActor(): zombie death");
						
						if(zombieCorpsePrefab) {
							spawnPoint = (actor.transform.position);
						spawn = Instantiate(zombieCorpsePrefab, spawnPoint, Quaternion.identity) as GameObject;
						}
					Destroy(actor);			
		}
		else if(dt == damType.fire) {
			if(debugBehavior)
				print ("healthManager.DestroyActor(): fire death");
				
				if(src == gameController.player)
				if(achievementSys.Get())
				achievementSys.Get().stats.rayKills += 1;
					
					if(fireCorpsePrefab) {
						spawnPoint = (actor.transform.position);
					spawn = Instantiate(fireCorpsePrefab, spawnPoint, Quaternion.identity) as GameObject;
					}
				Destroy(actor);
		}
		else if(dt == damType.shock) {
			if(debugBehavior)
				print ("healthManager.DestroyActor(): shock death");
				
			if(src == gameController.player)
				if(achievementSys.Get())
					achievementSys.Get().stats.roboKills += 1;
					
					if(shockCorpsePrefab) {
						spawnPoint = (actor.transform.position);
					spawn = Instantiate(shockCorpsePrefab, spawnPoint, Quaternion.identity) as GameObject;
					}
				Destroy(actor);
		}
		else {//unknown
			if(debugBehavior)
				print ("healthManager.DestroyActor(): unknown death");
			Destroy(actor);
		}
	}
	
	public virtual void KillPlayer(damType dt) {
		if(debugBehavior)
			print("healthManager.KillPlayer()");
			
		// The death sequence runs as a coroutine started on this component, so it ends if this
		// object is destroyed or deactivated. It needs controller to carry a gameController.
		StartCoroutine(((gameController)controller.GetComponent(typeof(gameController))).KillPlayer(dt));
	}
}
