/*
 * Keeps the first playerSingleton to wake as the instance. Any later one logs a warning and
 * destroys its whole GameObject, not just this component.
 */
using UnityEngine;

[System.Serializable]
public class playerSingleton : MonoBehaviour
{
	[System.NonSerialized]
	static private playerSingleton instance;
	[System.NonSerialized]
	static public bool initialized;

	// Use this for initialization
	public void Awake()
	{
		if( !initialized )                                                 
		{
			Debug.Log( "playerSingleton.Awake(): Initializing playerSingleton" );

			instance = this;
			initialized = true;
		}
		else
		{
			Debug.LogWarning( "playerSingleton.Awake(): Only one playerSingleton can exist" );
			Object.Destroy( gameObject );
		}
	}
}
