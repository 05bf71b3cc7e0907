using UnityEngine;

[System.Serializable]

/// <summary>
/// Stores the GameObject that fired this projectile.
/// </summary>
public class projectileSource : MonoBehaviour {

public GameObject source;


// Set the source for this projectile
public virtual void  SetSource ( GameObject obj  )  
{
	// A null argument leaves any earlier source in place.
	if(!obj)	return;
	
	source = obj;
}

// Gets the projectile source as a game object.
public virtual GameObject GetSource (  )  { return (source)? source : gameObject; }

// Whether a source has been set
public virtual bool HasSource ( ) { return (source)? true : false; }
}
