using UnityEngine;
using System.Collections;

[System.Serializable]
public class triggerSpawnGroup : MonoBehaviour 
{	
	public bool debugBehavior;
	
	public Transform spawnLocation;
	/// <summary>
	/// This holds every spawned entity and counts towards totalSpawns; destroyed ones stay in the
	/// count.
	/// </summary>
	ArrayList spawns;
	
	//we have aset of possible entities, up to index max
	public GameObject[] spawnableEntities;
	
	
	//we have a set of odds matching the index of the possible entities
	public float[] spawnableOdds;
	
	public bool useFinalSpawn;
	public GameObject finalSpawn;
	
	public int numSpawns=1;
	public int totalSpawns=10;
	
	public float delayBetweenSpawns=1;
	float acc;	
	
	bool spawning;
	public bool skipSpawnState;
	
	public AudioClip warnSoundClip;
	AudioSource warnSoundSource;
	int warnSoundPriority=128;	
	
	void Start()
	{
		spawns = new ArrayList();
		
		if(warnSoundClip)
			warnSoundSource = gCommon.AddAudio( gameObject, warnSoundClip, false, false, 1, warnSoundPriority);			 
	}
	
	/// <summary>
	/// While the player stays inside, a batch is spawned every delayBetweenSpawns seconds.
	/// </summary>
	void Update () 
	{		
		if(spawning)
		{
			acc += Time.deltaTime;
			
			// if we've waited
			if(acc >= delayBetweenSpawns)
			{
				Spawn();
				acc = 0;
			}
		}
	}
	
	/// <summary>
	/// This spawns up to numSpawns entities per call and stops spawning once totalSpawns is
	/// reached.
	/// </summary>
	public virtual void Spawn ()
	{
		if(0 == spawnableEntities.Length)
		{
			print( "triggerSpawnGroup.SpawnEntity(): spawnableEntities is empty.");
			return;
		}		
		
		// use supplied loc
		if(!spawnLocation)
			// else use this entity loc
			spawnLocation = transform;	
		
		for(int i=0; i < numSpawns; ++i)		
		{
			// manage total
			if(spawns.Count >= totalSpawns)
			{
				spawning = false;
				break;
			}
			
			// is this our last one, do we want to spawn the final special
			if(spawns.Count == (totalSpawns-1))
				if(useFinalSpawn)
					SpawnFinalEntity();
				else// dont spawn mixed round
					SpawnEntity();
			else
				// regular round
				SpawnEntity();
		}
	}	
	
	// built to use the 0-100 odds
	public virtual void SpawnEntity()
	{
		if(warnSoundSource)
			warnSoundSource.Play();			
		
		int j=spawnableEntities.Length-1;
		int useIndex=-1;
		while(j >= 0)
		{
			float odds=0;
			// An odds value of 0 counts as 1 percent, and a roll from 0 to 100 succeeds when it is
			// at most the odds.
			if(0 != spawnableOdds[j])
				odds = spawnableOdds[j];
			else
				odds = 1.0f;
							
			if(debugBehavior)
				print(	"enemySpawner.TrySpawnChance(): attempting to spawn a " +
						spawnableEntities[j].name +
						" with odds of " +
						odds.ToString("f1") +
						" percent.");
			
			float roll = Random.Range(0, 100.0f);
			if(debugBehavior)
				print(	"enemySpawner.TrySpawnChance(): rolled " +
						roll.ToString("f1") +
						" percent.");
			
			// inverted for 'low' odds rather than high 'power'
			if(roll <= odds)
			{
				if(debugBehavior)
				{
					print(	"enemySpawner.TrySpawnChance(): entity to spawn was found as " +
							spawnableEntities[j].name +
							" with a roll of " +
							roll.ToString("f1") +
							" against odds of " +
							odds.ToString("f1") +
							".");
					
					print(	"enemySpawner.TrySpawnChance(): exiting loop.");
				}
				
				useIndex = j;
				break;
			}
			else
				if(debugBehavior)
					print(	"enemySpawner.TrySpawnChance(): entity to spawn not found. continuing loop.");
			
			j--;
		}
		
		// if we never found a match, use this default
		if(-1 == useIndex && spawnableEntities[0])
		{
			if(debugBehavior)
				print( "enemySpawner.TrySpawnChance(): entity to spawn was not found. using zero index as default");
			
			useIndex=0;
		}
		
		GameObject spawn=null;
		
		spawn = (GameObject)Instantiate( spawnableEntities[useIndex], spawnLocation.position, Quaternion.identity);
		
		spawns.Add(spawn);
		
		// hack to make it seem animated
		if(spawn.GetComponent(typeof(ai_controller)) && skipSpawnState)
			((ai_controller)spawn.GetComponent(typeof(ai_controller))).startState = states.idle;
	}
	
	
	public virtual void SpawnFinalEntity()
	{
		// Without a finalSpawn the last spawn is skipped, so the group ends one short of
		// totalSpawns.
		if(!finalSpawn)
			return;
		
		GameObject spawn = null;
		
		spawn = (GameObject)Instantiate( finalSpawn, spawnLocation.position, Quaternion.identity);
		
		spawns.Add(spawn);
		
		// hack to make it seem animated
		if(spawn.GetComponent(typeof(ai_controller)) && skipSpawnState)
			((ai_controller)spawn.GetComponent(typeof(ai_controller))).startState = states.idle;
	}
	
	
	
	void OnTriggerEnter( Collider other)
	{
		// Only colliders with a PlayerCollision start or stop the group.
		if(other.GetComponent(typeof(PlayerCollision)))
			spawning = true;
	}
	
	void OnTriggerExit( Collider other)
	{		
		if(other.GetComponent(typeof(PlayerCollision)))
			spawning = false;
	}
}
