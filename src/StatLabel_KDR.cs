using UnityEngine;

[System.Serializable()]
public class StatLabel_KDR : StatLabel {

	public override void DoStart() 
	{		
		float calc = 0;
		if( achievementSys.Get() ) 
		{
			// The 1.0f forces float division; for example, 7 kills over 2 deaths gives 3.5.
			// With no deaths yet the kills are divided by 1, so the label never shows Infinity.
			calc = ((1.0f * achievementSys.Get().stats.kills) / System.Math.Max(1, achievementSys.Get().stats.timesDied));
			if(!float.IsNaN(calc)) value = calc;
		}
	}		
}
