/*
 * Spawns enemies using a threshold that builds up over time and is spent by each spawn. The Start
 * coroutine clamps its settings, then once a second calls AttemptSpawn, raises threshold and may
 * raise entityMax. OnTeleportShot and ModThreshold also raise threshold and then attempt a spawn
 * at once. AttemptSpawn chooses a wave or a single spawn based on threshold; both go through
 * FindSpawnLocation to TrySpawnChance. TrySpawnChance rolls for a spawn, picks an entity and
 * raycasts down from a spawner object, and SpawnEntity then instantiates on a tagged surface and
 * lowers threshold. The static counters and rayDistance are shared by every instance.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class enemySpawner : MonoBehaviour
{
	/// <summary>
	/// Static, so these totals are shared by every spawner instance.
	/// </summary>
	public static int numSpawned = 0;
	public static int numWavesSpawned = 0;
	public bool spawning = true;
    public GameObject[] offscreenSpawnerObject;
	public GameObject[] onscreenSpawnerObject;
	public int entityCount = 0;
	/// <summary>
	/// Current cap on live spawned entities, which grows toward entityMaxMax during play.
	/// </summary>
	public int entityMax = 15;
	public int entityMaxMin = 5;
	public int entityMaxMax = 15;
	public string[] includedTags;
	public GameObject[] spawnableEntities;
	/// <summary>
	/// Percent odds for the entry of spawnableEntities at the same index. It must be at least as
	/// long as that array, and a value of 0 is treated as 1.
	/// </summary>
	public float[] spawnableOdds;	
    public float chanceToSpawn = 50;
	public float waveChanceToSpawn = 75; //default to higher than not wave for frequent waves (wave regen) (if optimal 1) increase this separately
    float oldChanceToSpawn = 0;
	public int bigSpawnMaxWaveSize = 5;
    /// <summary>
    /// Spawn pressure. It rises each second and on teleport shots, is capped at maxSpawnThreshold,
    /// and falls by each spawn's worth with a floor of 0.
    /// </summary>
    public int threshold = 0;
    public static int maxSpawnThreshold = 255;
    public int startingThreshold = 0;
    public int incrThresholdPerSecond = 2;
    public int rngThresholdPerSecond = 2;
    public int incrThresholdPerTeleportShot = 5;
    public int rngThresholdPerTeleportShot = 10;
    public int spawnThresholdWorth = 2;
    public int rngThresholdWorth = 2;
	public int waveThresholdWorth = 25;
	public int rngWaveThresholdWorth = 50;
    public int minThresholdToSpawn = 11;
    public int bigThresholdToSpawn = 173;
    public float onscreenSpawnChance = 50;
    public bool debugBehavior;

    /// <summary>
    /// Static and set in Start. While it is 0, OnTeleportShot and ModThreshold return early.
    /// </summary>
    public static float rayDistance = 0;
    public static GameObject spawn;

public virtual IEnumerator Start ()
{
	{
		// The ray length spans the vertical positions of the two gameController targets, so a
		// gameController must sit on this same GameObject.
		rayDistance = gMath.GetOptAbs(GetComponent<gameController>().TopLeftTarget.transform.position.y) + 
				gMath.GetOptAbs(GetComponent<gameController>().BottomRightTarget.transform.position.y);
		
        if(chanceToSpawn > 100)
			chanceToSpawn = 100;
		if(chanceToSpawn < 0)
			chanceToSpawn = 0;

		
		if(waveChanceToSpawn > 100)
			waveChanceToSpawn = 100;
		if(waveChanceToSpawn < 0)
			waveChanceToSpawn = 0;
		
        if(onscreenSpawnChance > 100)
            onscreenSpawnChance = 100;
        if(onscreenSpawnChance < 0)
            onscreenSpawnChance = 0;

        oldChanceToSpawn = 0;
		
		// Wave size is kept between 1 and entityMax, so with entityMax at 15 a value of 20 becomes
		// 15.
		if(bigSpawnMaxWaveSize < 1)
			bigSpawnMaxWaveSize = 1;
		
		if(entityMax < bigSpawnMaxWaveSize)
			bigSpawnMaxWaveSize = entityMax;
		
		if (includedTags.Length <= 0)
            print(gameObject.name + ".enemySpawner.Start(): warning:  no included tags, enemies will not be able to spawn");

        // Both branches amount to threshold = startingThreshold.
        if (startingThreshold != 0)
            threshold = startingThreshold;
        else
            threshold = 0;
		
		while (true){
			

        // The first attempt happens before any wait, while threshold is still at its starting
        // value.
        AttemptSpawn();
        yield return new WaitForSeconds(1);
        int rngIncrThresholdPerSecond = gMath.rngI(0, rngThresholdPerSecond);
        // Capped at maxSpawnThreshold: with threshold 250, an increase of 2 and a random 4, the
        // sum 256 is not below 255, so threshold becomes 255.
        if (threshold + incrThresholdPerSecond + rngIncrThresholdPerSecond < maxSpawnThreshold)
            threshold += (incrThresholdPerSecond + rngIncrThresholdPerSecond);
        else
            threshold = maxSpawnThreshold;

        // at every second there is a 50% chance to increase max entity by 1; this limits the max amount of enemies to what the player would possibly need
        float chanceToIncreaseMax = gMath.Percentile();
        if (chanceToIncreaseMax < 50)
        {
		    // Steps up by one but never past entityMaxMax. At 13 it becomes 14; at 14 the sum 15
		    // is not below 15, so it is set to 15.
		    if(entityMax + 1 < entityMaxMax)
                entityMax++;
            else
            {
			    if(entityMax != entityMaxMax)
                    entityMax = entityMaxMax;
            }
        }
		}
	}
}

public virtual void AttemptSpawn ()
{
	if(!spawning)return;
	
	// Both comparisons are strict. With the defaults, a threshold of 173 still makes only a single
	// attempt, and 11 makes none.
	if(threshold > bigThresholdToSpawn)
        SpawnWave();
    else if (threshold > minThresholdToSpawn)
        FindSpawnLocation(false);
}

public virtual void SpawnWave()
{

// Checked only once here. Each attempt in the wave checks entityCount against entityMax again
// inside TrySpawnChance.
if(entityCount >= entityMax)return;
	
	// The wave's spawn rolls use waveChanceToSpawn, and the normal chance is restored after the
	// loop.
	oldChanceToSpawn = chanceToSpawn;
	chanceToSpawn = waveChanceToSpawn;
	
	int i;
	for(i = 0; i < bigSpawnMaxWaveSize; i++)
		FindSpawnLocation(true);
	
    int rngWaveThresholdWorthVar = gMath.rngI(0, rngWaveThresholdWorth);

    // A wave costs its worth plus a random extra: threshold 180, less 25 and 30, leaves 125. A
    // cost equal to or above threshold sets it to 0.
    if (0 < threshold - (waveThresholdWorth + rngWaveThresholdWorthVar))
        threshold -= waveThresholdWorth + rngWaveThresholdWorthVar;
    else
        threshold = 0;

    numWavesSpawned++;
    chanceToSpawn = oldChanceToSpawn;
    oldChanceToSpawn = 0;
}

public virtual void FindSpawnLocation(bool wave)
{
    float r = gMath.Percentile();
    if (wave)
    {
        // Waves force r to 0. Because Start clamps onscreenSpawnChance to at least 0, waves always
        // use the onscreen spawners.
        r = 0;
    }
    if (r <= onscreenSpawnChance)
    {
        TrySpawnChance(onscreenSpawnerObject);
    }
    else
    {
        TrySpawnChance(offscreenSpawnerObject);
    }
	
}

public virtual void TrySpawnChance(GameObject[] objectGroup)
{
    if (spawnableEntities.Length > 0 && objectGroup.Length > 0) {
        float r = gMath.Percentile();
        if(debugBehavior)
            print (gameObject.name + ".enemySpawner.TrySpawnChance(): rolled random percentile: " + r + ".");
		
		
		if(r <= chanceToSpawn)
        {
            int entityToSpawn = -1;
            if (debugBehavior) print(gameObject.name + ".enemySpawner.TrySpawnChance(): preparing to determine entity to spawn.");
            // Walks from the last entry to the first and takes the first one that passes its own
            // roll. Later entries get the first chance, and earlier ones are tried only when those
            // fail.
            for (int i = spawnableEntities.Length - 1; i >= 0; i--)
            {
                float spawnableOdd;
                if (spawnableOdds[i] != 0)
                    spawnableOdd = spawnableOdds[i];
                else
                    spawnableOdd = 1;

                if (debugBehavior) print(gameObject.name + ".enemySpawner.TrySpawnChance(): attempting to spawn a " +
                        spawnableEntities[i].name + " with odds of " + spawnableOdd.ToString("f1") +
                        " percent.");
                // Both arguments are int, so this is the integer overload, which returns 0 to 99.
                // Odds of 1 therefore pass on a roll of 0 or 1.
                float entityRoll = UnityEngine.Random.Range(0, 100);
                if (debugBehavior) print(gameObject.name + ".enemySpawner.TrySpawnChance(): rolled " +
                        entityRoll.ToString("f1") + " percent.");
                if (entityRoll <= spawnableOdd)
                {
                    if (debugBehavior)
                    {
                        print(gameObject.name + ".enemySpawner.TrySpawnChance(): entity to spawn was found as " +
                                spawnableEntities[i].name + " with a roll of " +
                                entityRoll.ToString("f1") + " against odds of " +
                                spawnableOdd.ToString("f1") + ".");
                        print(gameObject.name + ".enemySpawner.TrySpawnChance(): exiting loop.");
                    }
                    entityToSpawn = i;
                    break;
                }
                else
                {
                    if (debugBehavior)
                        print(gameObject.name + ".enemySpawner.TrySpawnChance(): entity to spawn not found. continuing loop.");
                }
            }
            // If no entity's roll succeeded, index 0 is used as long as that entry is set; else
            // nothing is spawned.
            if (entityToSpawn == -1 && spawnableEntities[0])
            {
                if (debugBehavior)
                    print(gameObject.name +
                            ".enemySpawner.TrySpawnChance(): entity to spawn was not found. using zero index as default");
                entityToSpawn = 0;
            }

            // The integer Range excludes its upper bound, so it returns a valid index into the
            // group.
            int objectToSpawnFrom = UnityEngine.Random.Range(0, objectGroup.Length);
            if (entityCount < entityMax && entityToSpawn != -1)
            {
                RaycastHit hit = new RaycastHit();
                // The ray starts at the chosen spawner's x and the TopLeftTarget's y, at z 0, and
                // points straight down.
                if (Physics.Raycast(new Vector3(objectGroup[objectToSpawnFrom].transform.position.x,
                                                                  GetComponent<gameController>().TopLeftTarget.transform.position.y, 
                                                                  0), Vector3.down, out hit, rayDistance))
                {
                    if (debugBehavior) print(gameObject.name + ".enemySpawner.TrySpawnChance(): ray hit: " + hit.collider.gameObject.name + ".");
                    // A spawn happens only on a collider whose tag matches one of includedTags,
                    // and the first match returns.
                    foreach (var t in includedTags)
                    {
                        if (hit.collider.gameObject.tag == t)
                        {
                            if (debugBehavior) print(gameObject.name + ".enemySpawner.TrySpawnChance(): hit: " + hit.collider.gameObject.name + " valid for spawning on.");
                            // This call always passes true, so SpawnEntity's idle-state branch is
                            // not reached from here.
                            SpawnEntity(hit, entityToSpawn, true);
                            return;
                        }

                    }
                    if (debugBehavior) print(gameObject.name + ".enemySpawner.TrySpawnChance(): ray hit: " + hit.collider.gameObject.name + " was not valid for spawning on.");
                }
                else
                {
                    if (debugBehavior) print(gameObject.name + ".enemySpawner.TrySpawnChance(): ray did not find ground, no entity will be spawned.");
                }
            }
            else
            {
                if (debugBehavior) print(gameObject.name + ".enemySpawner.TrySpawnChance(): too many enemies spawned, no entity will be spawned.");
            }
        }
        else
        {
            if (debugBehavior) print(gameObject.name + ".enemySpawner.TrySpawnChance(): rolled too high for spawn, no entity will be spawned.");
        }
    }
    else
        print(gameObject.name + ".enemySpawner.TrySpawnChance(): objectGroup or spawnableEntities is empty.");
}

public virtual void SpawnEntity(RaycastHit hit, int entityToSpawn, bool onscreen)
{
	// The prefab is placed at the ray's hit point with z set to 0, and the instance is kept in the
	// static spawn field. The prefab must carry a hideOffCamera component for the next line.
	spawn = Instantiate(spawnableEntities[entityToSpawn], new Vector3(hit.point.x, hit.point.y, 0), Quaternion.identity) as GameObject;
	spawn.GetComponent<hideOffCamera>().type = hideTypes.kill;
	// Only instances with an ai_controller count toward entityCount.
	if(spawn.GetComponent<ai_controller>())
	{
		if(!onscreen)
			spawn.GetComponent<ai_controller>().SetState(states.idle);
		entityCount++;
		spawn.GetComponent<ai_controller>().createdBySpawner = true;
	}
    int rngWorthVar = gMath.rngI(0, rngThresholdWorth);
    // Same cost rule as in SpawnWave, floored at 0, but using spawnThresholdWorth.
    if (0 < threshold - (spawnThresholdWorth + rngWorthVar))
        threshold -= spawnThresholdWorth + rngWorthVar;
    else
        threshold = 0;
    numSpawned++;
}

public virtual void OnTeleportShot()
{
    // rayDistance stays 0 until Start computes it, so calls made before then are ignored.
    if (rayDistance == 0)return;
    int rngTPSVar = gMath.rngI(0, rngThresholdPerTeleportShot);
    // Same cap as the per-second increase. A spawn is then attempted right away.
    if (threshold + incrThresholdPerTeleportShot + rngTPSVar < maxSpawnThreshold)
        threshold += incrThresholdPerTeleportShot + rngTPSVar;
    else
        threshold = maxSpawnThreshold;
    
    AttemptSpawn();
}

public virtual void OnRayShot()
{
    // Same growth step for entityMax as in the Start loop.
    float chanceToIncreaseMax = gMath.Percentile();
    if (chanceToIncreaseMax < 50)
    {
	    if(entityMax + 1 < entityMaxMax)
            entityMax++;
        else
        {
		    if(entityMax != entityMaxMax)
                entityMax = entityMaxMax;
        }
    }
}

public virtual void ModThreshold(int mod)
{
    if (mod == 0)return;
    if (rayDistance == 0)return;
    // Capped at maxSpawnThreshold like the other increases, then a spawn is attempted at once.
    if (threshold + mod < maxSpawnThreshold)
        threshold += mod;
    else
        threshold = maxSpawnThreshold;
    
    AttemptSpawn();
}
}
