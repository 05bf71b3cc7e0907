/*
 * Turns a call for one achievement into a Steam unlock. Each public method names one
 * achievementSys.SteamAchievement value, and the private Unlock sends that value's enum name to
 * SteamUserStats.SetAchievement and then StoreStats. Awake publishes the component through the
 * static Instance, so a caller can reach it only after a scene object carrying it has woken. If a
 * second such component wakes, it replaces the first.
 */
using UnityEngine;
using Steamworks;

/// <summary>
/// Unlocks the store achievements that SteamTeslaClientJS forwards. The achievement names are the
/// achievementSys.SteamAchievement values.
/// </summary>
[System.Serializable]
public class SteamTeslaClientCS : MonoBehaviour
{
	// Set in Awake, so SteamTeslaClientJS can fetch it in its Start.
	[System.NonSerialized]
	public static SteamTeslaClientCS Instance;

	public virtual void Awake()
	{
		Instance = this;
	}

	// sets the achievement and stores it right away
	private void Unlock(achievementSys.SteamAchievement achievement)
	{
		// The enum member's name, e.g. CHV_BOSS1, is the exact string sent as the achievement's
		// name, so renaming a member changes which achievement is unlocked.
		SteamUserStats.SetAchievement(achievement.ToString());
		// Storing after every single unlock sends each change at once instead of waiting for a
		// batch; unlocking the same achievement again repeats both calls.
		SteamUserStats.StoreStats();
	}

	public virtual void SteamUnlockTrophyZomNomNom() { Unlock(achievementSys.SteamAchievement.CHV_ZOMNOMNOM); }
	public virtual void SteamUnlockTrophyUndeader() { Unlock(achievementSys.SteamAchievement.CHV_UNDEADER); }
	public virtual void SteamUnlockTrophyTeleport101() { Unlock(achievementSys.SteamAchievement.CHV_TELEPORT101); }
	public virtual void SteamUnlockTrophyTeslaMover() { Unlock(achievementSys.SteamAchievement.CHV_TESLAMOVER); }
	public virtual void SteamUnlockTrophyLifePartner() { Unlock(achievementSys.SteamAchievement.CHV_LIFEPARTNER); }
	public virtual void SteamUnlockTrophyChickenDinner() { Unlock(achievementSys.SteamAchievement.CHV_CHICKENDINNER); }
	public virtual void SteamUnlockTrophyAllHail() { Unlock(achievementSys.SteamAchievement.CHV_ALLHAIL); }
	public virtual void SteamUnlockTrophyOhDear() { Unlock(achievementSys.SteamAchievement.CHV_OHDEAR); }
	public virtual void SteamUnlockTrophyBoss1() { Unlock(achievementSys.SteamAchievement.CHV_BOSS1); }
	public virtual void SteamUnlockTrophyBoss2() { Unlock(achievementSys.SteamAchievement.CHV_BOSS2); }
	public virtual void SteamUnlockTrophyBoss3() { Unlock(achievementSys.SteamAchievement.CHV_BOSS3); }
	public virtual void SteamUnlockTrophyCommitment() { Unlock(achievementSys.SteamAchievement.CHV_COMMITMENT); }
	public virtual void SteamUnlockTrophyAirTime() { Unlock(achievementSys.SteamAchievement.CHV_AIRTIME); }
	public virtual void SteamUnlockTrophyPigeonicide() { Unlock(achievementSys.SteamAchievement.CHV_PIGEONICIDE); }
	public virtual void SteamUnlockTrophyRoboFly() { Unlock(achievementSys.SteamAchievement.CHV_ROBOFLY); }
	public virtual void SteamUnlockTrophyPrecious() { Unlock(achievementSys.SteamAchievement.CHV_PRECIOUS); }
}
