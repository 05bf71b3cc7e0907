using System;
using UnityEngine;
using System.Collections;
using System.Linq;

[Serializable]
public class projectileTeleporterCapture : MonoBehaviour
{
	public bool debugBehavior = false; // for debugging

	// teleporter state
	public string[] teleportCaptureTags;
	public string[] teleportRecieverTags;
	public string[] teleportBossTags;
	public string[] teleportBackfireTags;
	public string[] teleportKnockbackTags;
	bool onCooldown = false;
	public float cooldownDuration = 1.0f;
	[NonSerialized]
	public static GameObject terrainObj;

	// gate values
	public float gateDelay = 0.1f;
	GameObject gatePos = null;
	public float gateOffsetPosX = 4;
	public float gateOffsetPosY = 4;
	Vector3 gateOffset = new Vector3(0, 0, 0);
	Vector3 gateScale = new Vector3(0, 0, 0);
	bool gateFaceLeft = false;
	public float gateSpeed = 0.2f;

	// backfire values
	public float backFireDamage = 2.0f;
	public float backFireDistance = 10.0f;
	public float backFireForce = 10.0f;
	public damType backFireDamType = damType.physical;
	public float backFireVelocity = 0.0f;
	public float minBackFireVel = 0.0f;
	public float maxBackFireVel = 0.0f;
	public int forceMulti = 0;

	float zPos = 0.0f;

	// release values
	public damType releaseDamageType = damType.shock;
	public float releaseDamage = 1.0f;
	public float releaseForce = 10.0f;

	// Events
	public void OnTriggerEnter(Collider other)
	{
		// Untagged colliders are ignored before the hit counter, so they neither count as a hit
		// nor reach any tag list.
		if (other.gameObject.tag == "Untagged") // bug where limbo events are falling on whole level even when not touching entities.
			return;
		
		if (achievementSys.Get()) // limbo achievement
			achievementSys.Get().stats.teleHits += 1;

		// this will be used to absorb entities (corpses) that have hit the projectile.
		// (so they will be released from the projectile when triggered in any reciever)
		foreach (var tag in teleportCaptureTags)
		{
			// Capture tags are checked first and return, so a tag listed in several arrays only
			// ever gets the capture behaviour.
			if (tag == other.gameObject.tag)
			{
				if (debugBehavior) print ("teleport b");
				// Enemies with an ai_controller must allow teleporting; anything without one is
				// always captured.
				if (other.gameObject.GetComponent(typeof(ai_controller))) // only release aggresive enemies (npcs are not aggresive so no need to check it).
				{
					if ((other.gameObject.GetComponent(typeof(ai_controller)) as ai_controller).CanBeTeleported)
						CaptureTeleportEntity(other.gameObject, GetComponent<Collider>().ClosestPointOnBounds(other.gameObject.transform.position));
				} else
					CaptureTeleportEntity(other.gameObject, GetComponent<Collider>().ClosestPointOnBounds(other.gameObject.transform.position));
				return;
			}
		}

		// boss teleport attack
		foreach (var tag in teleportBossTags)
		{
			if (tag == other.gameObject.tag)
			{
				BossTeleportEntity(other.gameObject, GetComponent<Collider>().ClosestPointOnBounds(other.gameObject.transform.position));
				return;
			}
		}

		// teleport spirit knockback
		foreach (var tag in teleportKnockbackTags)
		{
			if (tag == other.gameObject.tag)
			{
				StartCoroutine(TeleportKnockback(other.gameObject, GetComponent<Collider>().ClosestPointOnBounds(other.gameObject.transform.position)));
				return;
			}
		}


		// teleport spirit backfire
		foreach (var tag in teleportBackfireTags)
		{
			if (tag == other.gameObject.tag)
			{
				StartCoroutine(TeleportBackfire(other.gameObject, GetComponent<Collider>().ClosestPointOnBounds(other.gameObject.transform.position)));
				return;
			}
		}

		// this one releases the entity (spirit typically)
		foreach (var tag in teleportRecieverTags)
		{
			// The isTerrain value passed here is overwritten inside ReleaseTeleportEntity by a
			// bounds test on the hit point.
			if (tag == "Terrain") // if the collider landed on terrain
			{
				if (tag == other.gameObject.tag)
				{
					ReleaseTeleportEntity(other.gameObject, GetComponent<Collider>().ClosestPointOnBounds(other.gameObject.transform.position), true);
					break;
				}
			} else
			{
				if (tag == other.gameObject.tag)
				{
					ReleaseTeleportEntity(other.gameObject, GetComponent<Collider>().ClosestPointOnBounds(other.gameObject.transform.position), false);
					break;
				}
			}
		}
	}

	// do damage and force to entity
	public void doKnockback(GameObject entity)
	{
		// The knockback and the health check below run only with a healthManager.
		if (entity.GetComponent(typeof(healthManager)))
			(entity.GetComponent(typeof(healthManager)) as healthManager).Knockback(backFireForce); // apply knockback.
																																	// skip the other detail for entities that are dead. eg: throwing dude does not move on hit without this.
		if (entity.GetComponent(typeof(healthManager)) && (entity.GetComponent(typeof(healthManager)) as healthManager).CurrentHealth <= 0)
			return;

		// Stopping the animation keeps the knockback from being undone when the next frame returns
		// to idle.
		if (entity.GetComponent(typeof(animManager)))
			(entity.GetComponent(typeof(animManager)) as animManager).stopAnim(); // the cause of the prior mentioned issue where the dude would no set off to the left or right when hit, was because it was really just moving one frame but, was set back to idle on the next.

		// triggers the entity's zaption/zapped animation state (assuming this is in their behaviour tree)
		if (entity.GetComponent(typeof(ai_controller)))
			(entity.GetComponent(typeof(ai_controller)) as ai_controller).SetState(states.zap);
	}

	// do damage and force to entity
	public void doBackfire(GameObject entity)
	{
		// healthManager damage is performed first in its own if-statement, because zap will kill ok enough normally.
		if (entity.GetComponent(typeof(healthManager)))
			(entity.GetComponent(typeof(healthManager)) as healthManager).Damage(backFireDamage, 0, backFireDamType, gameController.player);
																																			 // skip the other detail for entities that are dead. eg: throwing dude does not move on hit without this.
		if (entity.GetComponent(typeof(healthManager)) && (entity.GetComponent(typeof(healthManager)) as healthManager).CurrentHealth <= 0)
			return;

		// stop the animation so the backfire will knock it back, this also will turn the entity to face the correct direction if it was not.
		if (entity.GetComponent(typeof(animManager)))
			(entity.GetComponent(typeof(animManager)) as animManager).stopAnim();

		// this is triggering their zap/zapped anim, but is probably modifying velocity forces going on in the ai controller/state/manager.
		if (entity.GetComponent(typeof(ai_controller)))
			(entity.GetComponent(typeof(ai_controller)) as ai_controller).SetState(states.zap);

		// Knockback comes after the zap state so the state change does not override the pushed
		// velocity.
		if (entity.GetComponent(typeof(healthManager)))
			(entity.GetComponent(typeof(healthManager)) as healthManager).Knockback(backFireForce);
	}

	// disables the player for facing the projectile (omni)
	public IEnumerator TeleportBackfire(GameObject entity, Vector3 hit)
	{
		// isLeft is always true, so the branch below only compares against the player's facing;
		// dir is computed but never used.
		bool isLeft = true;

		if (!onCooldown)
		{
			if (entity)
			{
				// With a limbo entity already held, the hit entity is released through the normal
				// release path instead of being zapped.
				if (!gameController.Get().HasLimboEntity()) // if this isn't the third limbo trap victim.
				{
					Vector3 dir = default(Vector3);

					// face the player properly as death fireball or other changes the direction the player faces.
					var facing = false;
					if (gameController.player.GetComponent(typeof(animManager)))
						facing = (gameController.player.GetComponent(typeof(animManager)) as animManager).GetDirB();
					else if (gameController.player.GetComponent(typeof(DirectionChecker)) && (gameController.player.GetComponent(typeof(DirectionChecker)) as DirectionChecker).CurrentDirection == -1)
						facing = true; // omni uses DirectionChecker instead from what I can tell working with it.

					if (isLeft == facing)
						dir = new Vector3(-1F, 0F, 0F);
					else if (!facing)
						dir = new Vector3(1F, 0F, 0F);

					doBackfire(entity);

					fireProjectile.mouseOff = true; // stop player from facing the projectile.

					PlayZap(); // play limbo damage sound.

					// Waiting to the end of frame lets damage, state and sound apply before the
					// entity is destroyed.
					yield return new WaitForEndOfFrame();

					// destroy the hit entity in all conditions.
					Destroy(entity);
				}
				else
					ReleaseTeleportEntity(entity, hit, false); // if this is the backup projectile, then release the spirit normally with proper dmg and knockback.
			}

			// The cooldown starts even when the entity was null, so a hit on a destroyed object
			// still blocks captures for cooldownDuration seconds.
			onCooldown = true;
			StartCoroutine(StartCooldown());
		}
	}

	/// <summary>
	/// All three sound helpers need the controller, the player and a NewPlayerSounds component;
	/// otherwise they are silent.
	/// </summary>
	public void PlayZap()
	{
		if (gameController.Get() && gameController.player && gameController.player.GetComponent(typeof(NewPlayerSounds)))
			(gameController.player.GetComponent(typeof(NewPlayerSounds)) as NewPlayerSounds).PlayLimboZap();
	}

	public void PlayCapture()
	{
		if (gameController.Get() && gameController.player && gameController.player.GetComponent(typeof(NewPlayerSounds)))
			(gameController.player.GetComponent(typeof(NewPlayerSounds)) as NewPlayerSounds).PlayLimboCapture();
	}

	public void PlayRelease()
	{
		if (gameController.Get() && gameController.player && gameController.player.GetComponent(typeof(NewPlayerSounds)))
			(gameController.player.GetComponent(typeof(NewPlayerSounds)) as NewPlayerSounds).PlayLimboRelease();
	}

	// Knockback the enemy you are locked on to at close range
	public IEnumerator TeleportKnockback(GameObject entity, Vector3 hit)
	{
		bool isLeft = true;

		if (!onCooldown)
		{
			if (entity)
			{
				// Same branching as TeleportBackfire, but with knockback only and no damage.
				if (!gameController.Get().HasLimboEntity()) // if this isn't the third limbo trap victim.
				{
					Vector3 dir = default(Vector3);

					// face the player properly as death fireball or other changes the direction the player faces.
					var facing = false;
					if (gameController.player.GetComponent(typeof(animManager)))
						facing = (gameController.player.GetComponent(typeof(animManager)) as animManager).GetDirB();
					else if (gameController.player.GetComponent(typeof(DirectionChecker)) && (gameController.player.GetComponent(typeof(DirectionChecker)) as DirectionChecker).CurrentDirection == -1)
						facing = true; // omni uses DirectionChecker instead from what I can tell working with it.

					// set backfire direction based on entity facing direction.
					if (isLeft == facing)
						dir = new Vector3(-1F, 0F, 0F);
					else if (!facing)
						dir = new Vector3(1F, 0F, 0F);

					// does knockback and wiggle animation for the entity.
					doKnockback(entity);

					// disable fireProjectile as player is just looking at the enemy.
					fireProjectile.mouseOff = true;

					PlayZap(); // play limbo damage sound.

					yield return new WaitForEndOfFrame();

					// destroy the hit entity in all conditions.
					Destroy(entity);
				}
				else
					ReleaseTeleportEntity(entity, hit, false); // if this is the backup projectile, then release the spirit normally with proper dmg and knockback.
			}

			onCooldown = true;
			StartCoroutine(StartCooldown());
		}
	}

	public void CaptureTeleportEntity(GameObject entity, Vector3 hit)
	{
		if (!onCooldown)
		{
			if (entity)
			{
				// Only one limbo entity can be held; a second capture damages the new entity and
				// releases the stored one at the hit point.
				if (!gameController.Get().HasLimboEntity())
				{
					gameController.Get().SetLimboEntity(entity);
					PlayCapture();
				}
				else
				{
					// do on release dmg
					if (entity.GetComponent(typeof(healthManager)))
						(entity.GetComponent(typeof(healthManager)) as healthManager).Damage(releaseDamage, releaseForce, releaseDamageType, gameController.player);

					ReleaseTeleportEntity(entity, hit, false);
				}

				// free the pressure switch the entity was resting on
				if (entity.GetComponent(typeof(collidingWithSwitch)) && (entity.GetComponent(typeof(collidingWithSwitch)) as collidingWithSwitch).collidedSwitch != null)
				{
					// Each freed entity lowers its switch's count by exactly one and the reference
					// is cleared to avoid a second decrement.
					if ((entity.GetComponent(typeof(collidingWithSwitch)) as collidingWithSwitch).collidedSwitch.GetComponent(typeof(switchPressure)))
						((entity.GetComponent(typeof(collidingWithSwitch)) as collidingWithSwitch).collidedSwitch.GetComponent(typeof(switchPressure)) as switchPressure).colliding--;
					(entity.GetComponent(typeof(collidingWithSwitch)) as collidingWithSwitch).collidedSwitch = null;
				}
			}

			// teleport display also here
			limboParticle.ShowLimboParticle();
			// These effects run even when the entity was null, as long as not on cooldown.
			fireProjectile.mouseOff = true; // stop player from facing the projectile.

			// enemy spawn trigger here, similar to others below.
			if (gameController.Get() && gameController.Get().GetComponent(typeof(enemySpawner)))
				(gameController.Get().GetComponent(typeof(enemySpawner)) as enemySpawner).OnTeleportShot();

			onCooldown = true;
			StartCoroutine(StartCooldown());
		}
	}

	public void BossTeleportEntity(GameObject entity, Vector3 hit)
	{
		if (!onCooldown)
		{
			if (entity)
			{
				// Without a held entity the boss is moved to the gate; otherwise it is treated
				// like a regular release.
				if (!gameController.Get().HasLimboEntity())
					// Level 1 boss ability
					gameController.Get().StartCoroutine(BossGate(entity, hit)); // outlives the field, which a click takes in at once
				else
				{
					// do on release dmg
					if (entity.GetComponent(typeof(healthManager)))
						(entity.GetComponent(typeof(healthManager)) as healthManager).Damage(releaseDamage, releaseForce, releaseDamageType, gameController.player);

					ReleaseTeleportEntity(entity, hit, false);
				}

				// free the pressure switch the entity was resting on
				if (entity.GetComponent(typeof(collidingWithSwitch)) && (entity.GetComponent(typeof(collidingWithSwitch)) as collidingWithSwitch).collidedSwitch != null)
				{
					if ((entity.GetComponent(typeof(collidingWithSwitch)) as collidingWithSwitch).collidedSwitch.GetComponent(typeof(switchPressure)))
						((entity.GetComponent(typeof(collidingWithSwitch)) as collidingWithSwitch).collidedSwitch.GetComponent(typeof(switchPressure)) as switchPressure).colliding--;
					(entity.GetComponent(typeof(collidingWithSwitch)) as collidingWithSwitch).collidedSwitch = null;
				}
			}

			// enemy spawn trigger here, similar to others below.
			if (gameController.Get() && gameController.Get().GetComponent(typeof(enemySpawner)))
				(gameController.Get().GetComponent(typeof(enemySpawner)) as enemySpawner).OnTeleportShot();

			onCooldown = true;
			StartCoroutine(StartCooldown());
		}
	}

	public IEnumerator BossGate(GameObject obj, Vector3 hit)
	{
		BossCapture(obj, hit);

		// The boss stays in place for gateDelay seconds between capture and release; the player
		// may move meanwhile, and the gate follows the player's current position.
		yield return new WaitForSeconds(gateDelay);

		BossRelease(obj, hit);
	}

	public void BossCapture(GameObject obj, Vector3 hit)
	{
		bool isLeft = true;

		if (!obj)
			return;

		// SetGatePos ignores the same object twice, so after the first boss hit the player remains
		// the gate.
		SetGatePos(gameController.player);

		// for facing the player becausee death fireball might change direction left.

		var facing = false;
		if (gameController.player.GetComponent(typeof(animManager)))
			facing = (gameController.player.GetComponent(typeof(animManager)) as animManager).GetDirB();
		else if (gameController.player.GetComponent(typeof(DirectionChecker)) && (gameController.player.GetComponent(typeof(DirectionChecker)) as DirectionChecker).CurrentDirection == -1)
			facing = true; // omni uses DirectionChecker instead from what I can tell working with it.

		// Facing left puts the gate at minus gateOffsetPosX; with defaults of 4, a player at (10,
		// 2) sends the boss to (6, 6).
		if (isLeft == facing)
			SetGateOffset(new Vector3(-gateOffsetPosX, gateOffsetPosY, 0));
		else if (!facing)
			SetGateOffset(new Vector3(gateOffsetPosX, gateOffsetPosY, 0));
		// The boss keeps its own depth so it stays on its rendering and collision plane.
		zPos = obj.transform.position.z;

		PlayZap();
	}

	public void BossRelease(GameObject obj, Vector3 hit)
	{
		// move the boss to the gate position
		obj.transform.position = new Vector3(gatePos.transform.position.x + gateOffset.x, gatePos.transform.position.y + gateOffset.y, zPos);

		if (obj.GetComponent(typeof(animManager)))
		{
			// gateFaceLeft is never set in this class, so the boss always faces right here.
			if (gateFaceLeft)
				(obj.GetComponent(typeof(animManager)) as animManager).face(directions.left);
			else
				(obj.GetComponent(typeof(animManager)) as animManager).face(directions.right);

			(obj.GetComponent(typeof(animManager)) as animManager).CheckFace();
		}

		if (obj.GetComponent(typeof(aiState_base)))
			(obj.GetComponent(typeof(aiState_base)) as aiState_base).SetDirection(gateFaceLeft);

		// on boss arrive
		PlayRelease();

		fireProjectile.mouseOff = true; // stop player from facing the projectile.
	}

	public void ReleaseTeleportEntity(GameObject entity, Vector3 hit, bool isTerrain)
	{
		if (!onCooldown)
		{
			// The terrain flag is decided by whether the hit point lies inside the hit collider's
			// bounds.
			if (entity && gameController.Get().HasLimboEntity())
			{
				// The hit object needs a Collider, which the trigger event guarantees.
				if (entity.GetComponent<Collider>().bounds.Contains(hit))
					isTerrain = true;
				else
					isTerrain = false;

				gameController.Get().SpawnLimboEntity(hit, isTerrain); // Spawn object, and set terrainObj var for spawned spirit.
				if (isTerrain)
					terrainObj = entity.gameObject;

				PlayRelease();
			}

			// destroy this projectile
			Destroy(gameObject);

			// reset mouse look of player
			fireProjectile.mouseOff = true;

			// enemy spawn trigger here, similar to others above.
			if (gameController.Get() && gameController.Get().GetComponent(typeof(enemySpawner)))
				(gameController.Get().GetComponent(typeof(enemySpawner)) as enemySpawner).OnTeleportShot();

			// This coroutine runs on an object being destroyed at frame end, so the cooldown reset
			// may never run; it does not matter once the projectile is gone.
			onCooldown = true;
			StartCoroutine(StartCooldown());
		}
	}

	public IEnumerator StartCooldown()
	{
		// enable the ability to capture entities again after this many seconds!
		yield return new WaitForSeconds(cooldownDuration);
		onCooldown = false;
	}

	public void SetGatePos(GameObject obj)
	{
		if (!obj)
			print(gameObject.name + ".projectilTeleportCapture.SetGatePos: BUG:  provided object not valid.");
		else if (gatePos == obj)
			print(gameObject.name + ".projectilTeleportCapture.SetGatePos: BUG:  provided object already gate position.");
		else
			gatePos = obj;
	}

	/// <summary>
	/// The per-component comparisons have the same effect as assigning the whole vector.
	/// </summary>
	public void SetGateOffset(Vector3 offset)
	{
		// update only what was changed
		if (offset.x != gateOffset.x)
			gateOffset.x = offset.x;
		if (offset.y != gateOffset.y)
			gateOffset.y = offset.y;
		if (offset.z != gateOffset.z)
			gateOffset.z = offset.z;
	}
}
