/*
 * Holds one teleport-permission flag, which Start sets to true. The virtual setters write only
 * when the value changes, and the getter returns the flag.
 */
using UnityEngine;

[System.Serializable]
public class CanBeTeleported : MonoBehaviour
{
	public bool canBeTeleported;
	public void Start ()
	{
		SetCanBeTeleported(true);
	}
	
	public virtual void SetCanBeTeleported ( bool b )
	{
		if(canBeTeleported!=b)
			canBeTeleported=b;
	}
	
	public virtual bool GetCanBeTeleported ()
	{
		return canBeTeleported;
	}
	
	public virtual void EnableCanBeTeleported ()
	{
		if(!canBeTeleported)
			canBeTeleported=true;
	}
	
	public virtual void DisableCanBeTeleported ()
	{
		if(canBeTeleported)
			canBeTeleported=false;
	}
}
