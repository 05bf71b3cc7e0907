/*
 * Collects targets entering this object's trigger and makes the nearest one activeTarget, checking
 * once every coroutineDelay seconds. Entry adds a PlayerCollision's playerObject, or any object
 * whose tag is in includedTags. Exit removes only the PlayerCollision case, and FindTarget drops
 * destroyed entries. An activeTargetDistance of zero means there is no target, so each reset
 * clears both fields together.
 */
using UnityEngine;

using System.Collections.Generic;

//This script will determine which npc is a threat, and make it the target enemy for the ai.
// A one stop collider for all targets.
[System.Serializable]
public class aiTarget_trigger : MonoBehaviour
{
	/// <summary>
	/// Initialize clamps this to 0.01–1 seconds, so 5 becomes 1.
	/// </summary>
	public float coroutineDelay = 1.0F;

	public string[] 		includedTags;
	
	public List<GameObject> engagedTargets;
	public GameObject 		activeTarget;
	public float 			activeTargetDistance;
	
	public bool				isActive = true;
	
	private bool 			initialized;
	private float 			accumulate;
	
	void Initialize()
	{
		accumulate = 0.0F;
		activeTargetDistance = 0.0F;

		if (coroutineDelay < 0.01F)			coroutineDelay = 0.01F;
		else if (coroutineDelay > 1.0F)		coroutineDelay = 1.0F;
	}
	
	void Update ()
	{
		if (!initialized)
		{
			Initialize();
			initialized = true;
		}

		// Unity's == treats a destroyed object as null, so a destroyed target resets the
		// zero-distance marker and the next pass picks a target afresh.
		if (activeTarget == null && activeTargetDistance != 0.0F)
		{
			
			activeTarget = null;
			activeTargetDistance = 0.0F;
		}

		accumulate += Time.deltaTime;
		if (accumulate >= coroutineDelay)
		{
			FindTarget();
			accumulate = 0.0F;
		}
	}
	
	void OnTriggerEnter (Collider other)
	{
	    if (other.gameObject.GetComponent(typeof(PlayerCollision)))
		{
			PlayerCollision otherPlayerCollision = (PlayerCollision)other.gameObject.GetComponent(typeof(PlayerCollision));
	
	        if (!engagedTargets.Contains(otherPlayerCollision.playerObject))
	        {
	            engagedTargets.Add(otherPlayerCollision.playerObject);
	            return;
	        }
	    }
		else
		{
			foreach (string tag in includedTags)
			{
				if (tag == other.gameObject.tag && !engagedTargets.Contains(other.gameObject))
				{
		            engagedTargets.Add(other.gameObject);
				}
			}
		}
	}
	
	void OnTriggerExit(Collider other)
	{
	    if (other.gameObject.GetComponent(typeof(PlayerCollision)))
		{
			PlayerCollision otherPlayerCollision = (PlayerCollision)other.gameObject.GetComponent(typeof(PlayerCollision));
	
	        if (engagedTargets.Contains(otherPlayerCollision.playerObject))
	        {
	            engagedTargets.Remove(otherPlayerCollision.playerObject);
	        }
	    }
	}
	
	public bool IsEngaged(GameObject target)
	{
		if (engagedTargets.Count > 0)
		{
			foreach (GameObject item in engagedTargets)
			{
				if (item == target) return true;
			}
		}
	    return false;
	}
	
	public void FindTarget()
	{
		if (engagedTargets.Count > 0)
		{
			for (int i = 0; i < engagedTargets.Count; i++)
			{
				if (!engagedTargets[i])
				{
					// Stepping back keeps the entry that shifted into slot i from being skipped.
					engagedTargets.RemoveAt(i);
					i--;
				}
				else
				{
					float distance = gMath.Distance (engagedTargets[i].transform.position, gameObject.transform.position);

					// Entries are compared in list order against the stored distance. With stored
					// 5 and list [B at 6, active A now at 8], B loses, A updates to 8, and B wins
					// only on the next pass.
					if (activeTargetDistance == 0.0F)
					{
						activeTarget = engagedTargets[i];
						activeTargetDistance = distance;
					}
					else if (engagedTargets[i] != activeTarget)
					{
						if (distance <= activeTargetDistance)
						{
							activeTarget = engagedTargets[i];
							activeTargetDistance = distance;
						}
					}
					else if (distance != activeTargetDistance)
					{
						activeTargetDistance = distance;
					}
				}
			}
		}
		else if (activeTarget != null)
		{
			activeTarget = null;
			activeTargetDistance = 0.0F;
		}
	}

	public void Enable()
	{
		isActive = true;
		// Makes Update rerun Initialize, which re-clamps the delay and zeroes the timer and
		// distance.
		initialized = false;
	}
	
	public void Disable ()
	{
		isActive = false;
	}
	
	public void ClearTargets()
	{
		activeTarget = null;
		activeTargetDistance = 0;
		engagedTargets.Clear();
	}
}
