/*
 * Shows teleHits as a percentage of teleShots; for example, 30 of 120 gives 25.
 */
using UnityEngine;

[System.Serializable()]
public class StatLabel_mtShotsAccuracy : StatLabel {

	public override void DoStart() 
	{
		float calc = 0;
		if( achievementSys.Get() ) 
		{
			// The 100.0f forces float division; 0 over 0 gives NaN, which leaves value unchanged.
			calc = ((100.0f * achievementSys.Get().stats.teleHits) / achievementSys.Get().stats.teleShots);
			if(!float.IsNaN(calc)) value = calc;
		}
	}		
}
