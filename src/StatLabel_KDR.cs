using UnityEngine;

[System.Serializable()]
public class StatLabel_KDR : StatLabel {

	public override void DoStart() 
	{		
		float calc = 0;
		if( achievementSys.Get() ) 
		{
			// The 1.0f forces float division; for example, 7 kills over 2 deaths gives 3.5.
			calc = ((1.0f * achievementSys.Get().stats.kills) / achievementSys.Get().stats.timesDied);
			// With 0 kills and 0 deaths the result is NaN, and the previous value is kept.
			if(!float.IsNaN(calc)) value = calc;
		}
	}		
}
