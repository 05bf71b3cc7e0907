/*
 * Trophy whose value comes from cheevs.tele50Trophy on achievementSys.Get().
 */
using UnityEngine;

[System.Serializable()]
public class Trophy_Tele50 : TrophyBox {
	public override void DoStart() 
	{
		if( achievementSys.Get() ) value = achievementSys.Get().cheevs.tele50Trophy;
	}
}
