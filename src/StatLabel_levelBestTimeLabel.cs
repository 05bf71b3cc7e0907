/*
 * At Start, deactivates its GameObject unless GameData reports hard mode or is absent.
 */
using UnityEngine;

[System.Serializable()]
public class StatLabel_levelBestTimeLabel : MonoBehaviour 
{
	public virtual void Start() 
	{
		if( GameData.Get() && !GameData.Get().isHardMode ) { gameObject.SetActive(false); return; }
	}		
}
