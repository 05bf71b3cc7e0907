/*
 * Shows rayHits as a percentage of rayShots; for example, 45 of 60 gives 75.
 */
using UnityEngine;

[System.Serializable()]
public class StatLabel_rayShotsAccuracy : StatLabel {

	public override void DoStart() 
	{
		float calc = 0;
		if( achievementSys.Get() ) 
		{
			// The 100.0f forces float division; 0 over 0 gives NaN, which leaves value unchanged.
			calc = ((100.0f * achievementSys.Get().stats.rayHits) / achievementSys.Get().stats.rayShots);
			if(!float.IsNaN(calc)) value = calc;
		}
	}		
}
