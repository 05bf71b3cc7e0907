/*
 * Shows stats.levelDeaths from achievementSys.Get(), when that returns an instance.
 */
using UnityEngine;

[System.Serializable()]
public class StatLabel_levelDeaths : StatLabel {
	public override void DoStart() 
	{
		if( achievementSys.Get() ) value = achievementSys.Get().stats.levelDeaths;
	}		
}
