/*
 * When achievementSys.Get() returns an object, DoStart copies its scoreFromPickups500Trophy value
 * into value; otherwise value stays unchanged.
 */
using UnityEngine;

[System.Serializable]
public class Trophy_scoreFromPickups500 : TrophyBox
{
	public override void DoStart()
    {
		if (achievementSys.Get())
            value = achievementSys.Get().cheevs.scoreFromPickups500Trophy;
    }
}
