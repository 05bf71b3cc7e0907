/*
 * Text label showing stats.lpMaxSecondsAliveName from achievementSys.Get(), when that returns an
 * instance.
 */
using UnityEngine;

[System.Serializable()]
public class StatLabel_lpLongAirtimeName : StatLabelString {
	public override void DoStart() 
	{
		if( achievementSys.Get() ) value = achievementSys.Get().stats.lpMaxSecondsAliveName;
	}		
}
