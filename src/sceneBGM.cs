/*
 * Holds the current scene's music clip and its 0..1 volume multiplier; each Awake overwrites the
 * static instance, so Get returns the last awakened sceneBGM to the music players.
 */
using UnityEngine;

[System.Serializable]
public class sceneBGM : MonoBehaviour 
{	
	public AudioClip bgm;
	
	
	#region Static Variables
	[System.NonSerialized]
	public static sceneBGM instance;
	#endregion //Static Variables
	
	public float volumeScale=1; //0,1 range
	public sceneBGM ()
	{
		volumeScale=1f;
	}
	
	#region	virtual public void Awake ()
	virtual public void Awake ()
	{
		instance=this;
		// Clamps into 0..1: 1.5 becomes 1, and a NaN fails the first test and becomes 0.
		if(!(volumeScale>=0))
			volumeScale=0;
		else if(!(volumeScale<=1))
			volumeScale=1;
	}
	#endregion	
	
	#region Static Functions
	/// Get()
	/// Gets the singleton for scenes play bgm.
	public static sceneBGM Get()
	{
		if(instance)
			return instance;
		return null;
	}
	#endregion Static Functions
}
