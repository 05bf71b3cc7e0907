/*
 * Gives other scripts one static access point, Get, for forwarding trophy unlocks to
 * SteamTeslaClientCS. Awake registers the component as the static instance. Start caches
 * SteamTeslaClientCS.Instance, and each unlock method passes its call to the matching method on
 * that cached object.
 */
using UnityEngine;

[System.Serializable()]
public class SteamTeslaClientJS : MonoBehaviour
{
	/// <summary>
	/// This stays null until Start runs. Unlock calls made before then, or when Instance was null,
	/// do nothing.
	/// </summary>
	private SteamTeslaClientCS stcCS;
	
	[System.NonSerialized()]
	private static SteamTeslaClientJS m_instance;
	
	/// <summary>
	/// Returns null when no instance has registered or the registered one has been destroyed,
	/// because Unity's object test treats destroyed objects as false.
	/// </summary>
	public static SteamTeslaClientJS Get()
	{
		if (!m_instance) return null; else return m_instance;
	}
	
	public virtual void Awake() { m_instance = this; }
	/// <summary>
	/// This runs after every Awake in the scene, so other scripts can reach this component through
	/// Get before the forward target is cached.
	/// </summary>
	public virtual void Start() { stcCS = SteamTeslaClientCS.Instance; }
	public virtual void SteamUnlockTrophyZomNomNom() { if(null != stcCS) stcCS.SteamUnlockTrophyZomNomNom(); }
	public virtual void SteamUnlockTrophyUndeader() { if(null != stcCS) stcCS.SteamUnlockTrophyUndeader(); }
	public virtual void SteamUnlockTrophyTeleport101() { if(null != stcCS) stcCS.SteamUnlockTrophyTeleport101(); }
	public virtual void SteamUnlockTrophyTeslaMover() { if(null != stcCS) stcCS.SteamUnlockTrophyTeslaMover(); }
	public virtual void SteamUnlockTrophyLifePartner() { if(null != stcCS) stcCS.SteamUnlockTrophyLifePartner(); }
	public virtual void SteamUnlockTrophyChickenDinner() { if(null != stcCS) stcCS.SteamUnlockTrophyChickenDinner(); }
	public virtual void SteamUnlockTrophyAllHail() { if(null != stcCS) stcCS.SteamUnlockTrophyAllHail(); }
	public virtual void SteamUnlockTrophyOhDear() { if(null != stcCS) stcCS.SteamUnlockTrophyOhDear(); }
	public virtual void SteamUnlockTrophyBoss1() { if(null != stcCS) stcCS.SteamUnlockTrophyBoss1(); }
	public virtual void SteamUnlockTrophyBoss2() { if(null != stcCS) stcCS.SteamUnlockTrophyBoss2(); }
	public virtual void SteamUnlockTrophyBoss3() { if(null != stcCS) stcCS.SteamUnlockTrophyBoss3(); }
	public virtual void SteamUnlockTrophyCommitment() { if(null != stcCS) stcCS.SteamUnlockTrophyCommitment(); }
	public virtual void SteamUnlockTrophyAirTime() { if(null != stcCS) stcCS.SteamUnlockTrophyAirTime(); }
	public virtual void SteamUnlockTrophyPigeonicide() { if(null != stcCS) stcCS.SteamUnlockTrophyPigeonicide(); }
	public virtual void SteamUnlockTrophyRoboFly() { if(null != stcCS) stcCS.SteamUnlockTrophyRoboFly(); }
	public virtual void SteamUnlockTrophyPrecious() { if(null != stcCS) stcCS.SteamUnlockTrophyPrecious(); }
}
