/*
 * Shows the saved best time for the loaded scene, and only in hard mode. DoStart first deactivates
 * the object when GameData reports normal mode. It then matches the scene name against the
 * fourteen listed levels and reads that level's bestTime field from the achievementSys stats. A
 * stored zero counts as no record, so the label, formatted by StatLabel, shows -1.
 */
using UnityEngine;

[System.Serializable()]
public class StatLabel_levelBestTime : StatLabel {
	
	public override void DoStart() 
	{		
		// If GameData.Get() returns nothing, the label stays active and continues. After
		// deactivation, value keeps its earlier contents for the text write that follows.
		if( GameData.Get() && !GameData.Get().isHardMode ) { gameObject.SetActive(false); return; }
			
		// -1 means no record. For example, in scene E1L03 with bestTimeE1L03 at 0, showTime stays
		// -1; an unlisted scene also keeps -1.
		int showTime = -1;
		switch (Application.loadedLevelName)
		{
			case "E3L14":
				if( achievementSys.Get() && achievementSys.Get().stats.bestTimeE3L14 != 0 ) showTime = achievementSys.Get().stats.bestTimeE3L14;
				break;
			case "E3L13":
				if( achievementSys.Get() && achievementSys.Get().stats.bestTimeE3L13 != 0 ) showTime = achievementSys.Get().stats.bestTimeE3L13;
				break;
			case "E3L12":
				if( achievementSys.Get() && achievementSys.Get().stats.bestTimeE3L12 != 0 ) showTime = achievementSys.Get().stats.bestTimeE3L12;
				break;
			case "E2L11":
				if( achievementSys.Get() && achievementSys.Get().stats.bestTimeE2L11 != 0 ) showTime = achievementSys.Get().stats.bestTimeE2L11;
				break;
			case "E2L10":
				if( achievementSys.Get() && achievementSys.Get().stats.bestTimeE2L10 != 0 ) showTime = achievementSys.Get().stats.bestTimeE2L10;
				break;
			case "E2L09":
				if( achievementSys.Get() && achievementSys.Get().stats.bestTimeE2L09 != 0 ) showTime = achievementSys.Get().stats.bestTimeE2L09;
				break;
			case "E2L08":
				if( achievementSys.Get() && achievementSys.Get().stats.bestTimeE2L08 != 0 ) showTime = achievementSys.Get().stats.bestTimeE2L08;
				break;
			case "E2L07":
				if( achievementSys.Get() && achievementSys.Get().stats.bestTimeE2L07 != 0 ) showTime = achievementSys.Get().stats.bestTimeE2L07;
				break;
			case "E1L06":
				if( achievementSys.Get() && achievementSys.Get().stats.bestTimeE1L06 != 0 ) showTime = achievementSys.Get().stats.bestTimeE1L06;
				break;
			case "E1L05":
				if( achievementSys.Get() && achievementSys.Get().stats.bestTimeE1L05 != 0 ) showTime = achievementSys.Get().stats.bestTimeE1L05;
				break;
			case "E1L04":
				if( achievementSys.Get() && achievementSys.Get().stats.bestTimeE1L04 != 0 ) showTime = achievementSys.Get().stats.bestTimeE1L04;
				break;
			case "E1L03":
				if( achievementSys.Get() && achievementSys.Get().stats.bestTimeE1L03 != 0 ) showTime = achievementSys.Get().stats.bestTimeE1L03;
				break;
			case "E1L02":
				if( achievementSys.Get() && achievementSys.Get().stats.bestTimeE1L02 != 0 ) showTime = achievementSys.Get().stats.bestTimeE1L02;
				break;
			case "E1L01":
				if( achievementSys.Get() && achievementSys.Get().stats.bestTimeE1L01 != 0 ) showTime = achievementSys.Get().stats.bestTimeE1L01;
				break;
			default:
				break;
		}
		// Without achievementSys, value is left as it was rather than set to -1.
		if( achievementSys.Get() ) value = showTime;
	}		
}
