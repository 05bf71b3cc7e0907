/*
 * Tracks lifetime and per-level gameplay counters plus one-shot trophy flags, keeps them in Unity
 * PlayerPrefs, and awards trophies when counters cross fixed thresholds. On Awake the component
 * registers itself as the static instance, restores saved values (or zeroes everything on a first
 * run), and then clears the per-level counters. Every physics step, CheckTrophies compares
 * counters with thresholds. Each newly met trophy starts a popup through the game controller, sets
 * its flag to 1, calls the Steam client component if Start found one, and saves at once. The stats
 * and cheevs objects are the shared state that every method here reads and writes.
 */
using UnityEngine;
using System;

[System.Serializable]
public class achievementSys : MonoBehaviour
{
    //Debug purposes
    public bool debugBehavior = false;

    /// <summary>
    /// Lifetime and per-level counters. A field survives between sessions only if SaveGamePrefs and
    /// LoadGamePrefs both handle it under the same PlayerPrefs key.
    /// </summary>
    public Stats stats;
    /// <summary>
    /// Trophy flags held as ints: 0 means not yet awarded and 1 means awarded. CheckTrophies acts
    /// only on a flag that is still 0, which keeps each award to a single firing.
    /// </summary>
    public Trophies cheevs;


    /// <summary>
    /// Passed unchanged as the third argument to the game controller's popup coroutine for every
    /// award.
    /// </summary>
    public float popupTimer = 3.0f;

    /// <summary>
    /// Set in Awake with no check for an existing value, so if several of these components exist,
    /// Get returns whichever woke last.
    /// </summary>
    [NonSerialized] public static achievementSys _instance;

    //Steamworks api for trophies
    public SteamTeslaClientJS stcJS;

    [Serializable]
    public enum SteamAchievement {
	    CHV_ZOMNOMNOM,
	    CHV_UNDEADER,
	    CHV_TELEPORT101,
	    CHV_TESLAMOVER,
	    CHV_LIFEPARTNER,
	    CHV_CHICKENDINNER,
	    CHV_ALLHAIL,
	    CHV_OHDEAR,
	    CHV_BOSS1,
	    CHV_BOSS2,
	    CHV_BOSS3,
	    CHV_COMMITMENT,
	    CHV_AIRTIME,
	    CHV_PIGEONICIDE,
	    CHV_ROBOFLY,
	    CHV_PRECIOUS
    }

    /// <summary>
    /// Zeroes every counter, blanks the stored pigeon names and clears every trophy flag, then
    /// saves. Because SaveGamePrefs also writes the "Game Started" marker, the first Reset on an
    /// empty PlayerPrefs store makes later LoadGamePrefs calls take the restore path instead of
    /// resetting again.
    /// </summary>
    public virtual void Reset()
    {
        stats.timesDied = 0;
        stats.lpTimesDied = 0;
        stats.tutDeathCount = 0;
        stats.gameCount = 0;
        stats.gameLoss = 0;
        stats.gameWin = 0;
        stats.gameHardWin = 0;
        stats.kills = 0;
        stats.numPickupsAcquired = 0;
        stats.scoreFromPickups = 0;
        stats.lifePickupsFound = 0;
        stats.heartPickupsFound = 0;
        stats.scorePickupsFound = 0;
        stats.livesFromScore = 0;
        stats.hiScore = 0;
        stats.enemiesTeleported = 0;
        stats.enemiesCaptured = 0;
        stats.cratesTeleported = 0;
        stats.cratesCaptured = 0;
        stats.eddy1Defeats = 0;
        stats.eddy2Defeats = 0;
        stats.eddy3Defeats = 0;
        stats.roboTimesDeployed = 0;
        stats.roboMaxSecondsAlive = 0;
        stats.roboAirtime = 0;
        stats.MaxFlips = 0;
        stats.switchFlips = 0;
        stats.lpMaxFlips = 0;
        // Name fields become empty strings, which matches what GetString returns for a key that
        // was never written.
        stats.lpMaxFlipsName = string.Empty;
        stats.lpFlips = 0;
        stats.lpsAcquired = 0;
        stats.lpTimesDeployed = 0;
        stats.lpTotalSecondsAlive = 0;
        stats.lpMaxSecondsAlive = 0;
        stats.lpMaxSecondsAliveName = string.Empty;
        stats.lpMinSecondsAlive = 0;
        stats.lpMinSecondsAliveName = string.Empty;
        stats.teleShots = 0;
        stats.teleHits = 0;
        // The accuracy fields are zeroed here but are never saved; LoadGamePrefs rebuilds them
        // from shots and hits.
        stats.teleAccuracy = 0;
        stats.teleKills = 0;
        stats.rayShots = 0;
        stats.rayHits = 0;
        stats.rayAccuracy = 0;
        stats.rayKills = 0;
        stats.roboKills = 0;
        stats.bestTimeE1L01 = 0;
        stats.bestTimeE1L02 = 0;
        stats.bestTimeE1L03 = 0;
        stats.bestTimeE1L04 = 0;
        stats.bestTimeE1L05 = 0;
        stats.bestTimeE1L06 = 0;
        stats.bestTimeE2L07 = 0;
        stats.bestTimeE2L08 = 0;
        stats.bestTimeE2L09 = 0;
        stats.bestTimeE2L10 = 0;
        stats.bestTimeE2L11 = 0;
        stats.bestTimeE3L12 = 0;
        stats.bestTimeE3L13 = 0;
        stats.bestTimeE3L14 = 0;
        stats.levelKills = 0;
        stats.levelDeaths = 0;
        stats.levelTele = 0;
        stats.levelTime = 0;
        stats.levelRoboAirtime = 0;
        stats.levelPigeonAirtime = 0;

        // Clearing the flags lets CheckTrophies award these trophies again. Since the counters
        // were zeroed above, that only happens once play pushes them past their thresholds again.
        cheevs.kills100Trophy = 0;
        cheevs.kills500Trophy = 0;
        cheevs.tele50Trophy = 0;
        cheevs.tele500Trophy = 0;
        cheevs.death100Trophy = 0;
        cheevs.tutDeath1Trophy = 0;
        cheevs.gameWin1Trophy = 0;
        cheevs.gameHardWin1Trophy = 0;
        cheevs.eddy1Win1Trophy = 0;
        cheevs.eddy2Win1Trophy = 0;
        cheevs.eddy3Win1Trophy = 0;
        cheevs.lpAcquiredTrophy = 0;
        cheevs.lpTotalSeconds300Trophy = 0;
        cheevs.lpTimesDied50Trophy = 0;
        cheevs.roboMaxSecondsAlive60Trophy = 0;
        cheevs.scoreFromPickups500Trophy = 0;

        // This save overwrites every stored value with the zeros set above, so earlier progress in
        // PlayerPrefs is replaced, not kept.
        SaveGamePrefs();
    }

    /// <summary>
    /// Zeroes only the per-level counters and the two current flip counters. Lifetime totals and
    /// records such as MaxFlips and lpMaxFlips stay untouched. It then saves, so a later load does
    /// not bring back the previous level's values.
    /// </summary>
    public virtual void ClearLevelValues()
    {
        stats.levelKills = 0;
        stats.levelDeaths = 0;
        stats.levelTele = 0;
        stats.levelTime = 0;
        stats.levelRoboAirtime = 0;
        stats.levelPigeonAirtime = 0;
        stats.switchFlips = 0;
        stats.lpFlips = 0;

        SaveGamePrefs();
    }

    /// <summary>
    /// Writes every trophy flag and persisted stat to PlayerPrefs under fixed string keys. Those
    /// key strings are the only link to LoadGamePrefs, so changing a key on one side alone makes
    /// the load read 0 or an empty string. For example, eddy1Win1Trophy is stored under
    /// "eddyWin1Trophy", and both methods use that same key. PlayerPrefs.Save is not called here,
    /// so writing to disk is left to Unity's own flush on application quit.
    /// </summary>
    public virtual void SaveGamePrefs()
    {
        if(debugBehavior)
            print(gameObject.name + ".achievementSys.SaveGamePrefs()");

        PlayerPrefs.SetInt("TutDeath1Trophy", cheevs.tutDeath1Trophy);
        PlayerPrefs.SetInt("GameWin1Trophy", cheevs.gameWin1Trophy);
        PlayerPrefs.SetInt("GameHardWin1Trophy", cheevs.gameHardWin1Trophy);
        PlayerPrefs.SetInt("Kills100Trophy", cheevs.kills100Trophy);
        PlayerPrefs.SetInt("Kills500Trophy", cheevs.kills500Trophy);
        PlayerPrefs.SetInt("Tele50Trophy", cheevs.tele50Trophy);
        PlayerPrefs.SetInt("Tele500Trophy", cheevs.tele500Trophy);
        PlayerPrefs.SetInt("eddyWin1Trophy", cheevs.eddy1Win1Trophy);
        PlayerPrefs.SetInt("eddy2Win1Trophy", cheevs.eddy2Win1Trophy);
        PlayerPrefs.SetInt("eddy3Win1Trophy", cheevs.eddy3Win1Trophy);
        PlayerPrefs.SetInt("deaths100Trophy", cheevs.death100Trophy);
        PlayerPrefs.SetInt("lpAcquiredTrophy", cheevs.lpAcquiredTrophy);
        PlayerPrefs.SetInt("lpTotalSeconds300Trophy", cheevs.lpTotalSeconds300Trophy);
        PlayerPrefs.SetInt("lpTimesDied50Trophy", cheevs.lpTimesDied50Trophy);
        PlayerPrefs.SetInt("roboMaxSecondsAlive60Trophy", cheevs.roboMaxSecondsAlive60Trophy);
        PlayerPrefs.SetInt("scoreFromPickups500Trophy", cheevs.scoreFromPickups500Trophy);

        PlayerPrefs.SetString("Game Started", "yes");//will only exist if a game has been saved
        PlayerPrefs.SetInt("Game Count", stats.gameCount); //Total Games Played
        PlayerPrefs.SetInt("Game Loss", stats.gameLoss); //Total Games Lost
        PlayerPrefs.SetInt("Game Win", stats.gameWin); //Total Games Won
        PlayerPrefs.SetInt("Game Hard Win", stats.gameHardWin); //Total Hard Mode Games Won
        PlayerPrefs.SetInt("Deaths", stats.timesDied); //Total Player Deaths
        PlayerPrefs.SetInt("Pigeon Deaths", stats.lpTimesDied); //Total Pigeon Deaths

        PlayerPrefs.SetInt("kills", stats.kills); //Total Enemy Kills
        PlayerPrefs.SetInt("Enemies Teleported", stats.enemiesTeleported); //Total Enemy Teleports
        PlayerPrefs.SetInt("Enemies Captured", stats.enemiesCaptured); //Total Enemy Captures
        PlayerPrefs.SetInt("Crates Teleported", stats.cratesTeleported); //Total Crate Teleports
        PlayerPrefs.SetInt("Crates Captured", stats.cratesCaptured); //Total Crate Captures

        PlayerPrefs.SetInt("lps Acquired", stats.lpsAcquired); //Total Pigeons Acquired

        PlayerPrefs.SetInt("eddy1Defeats", stats.eddy1Defeats); //Total Eddy1 Kills
        PlayerPrefs.SetInt("eddy2Defeats", stats.eddy2Defeats); //Total Eddy2 Kills
        PlayerPrefs.SetInt("eddy3Defeats", stats.eddy3Defeats); //Total Eddy3Kills

        PlayerPrefs.SetInt("lpTimesDeployed", stats.lpTimesDeployed);//Total Pigeons Deployed

        // These pigeon lifetime totals and records feed the Air Time trophy check, which needs
        // lpTotalSecondsAlive to reach 300.
        PlayerPrefs.SetInt("lpTotalSecondsAlive", stats.lpTotalSecondsAlive); //Total Cumulative Time Pigeons Lived
        PlayerPrefs.SetInt("lpMaxSecondsAlive", stats.lpMaxSecondsAlive); //Max Time a Pigeon was Alive
        PlayerPrefs.SetString("lpMaxSecondsAliveName", stats.lpMaxSecondsAliveName); //Pigeon name with the longest time alive
        PlayerPrefs.SetInt("lpMinSecondsAlive", stats.lpMinSecondsAlive); //Least Time a Pigeon was Alive
        PlayerPrefs.SetString("lpMinSecondsAliveName", stats.lpMinSecondsAliveName); //Pigeon name with the shortest time alive

        PlayerPrefs.SetInt("roboMaxSecondsAlive", stats.roboMaxSecondsAlive); //Most time a Robopal survived

        PlayerPrefs.SetInt("roboTimesDeployed", stats.roboTimesDeployed); //Total Robopals Deployed
        PlayerPrefs.SetInt("numPickupsAcquired", stats.numPickupsAcquired); //Total Pickups Gotten
        PlayerPrefs.SetInt("scoreFromPickups", stats.scoreFromPickups); //Pickup Score
        PlayerPrefs.SetInt("lifePickupsFound", stats.lifePickupsFound); //Total Free Lives
        PlayerPrefs.SetInt("heartPickupsFound", stats.heartPickupsFound); //Total Health Power Ups
        PlayerPrefs.SetInt("scorePickupsFound", stats.scorePickupsFound); //Total Score Pickups
        PlayerPrefs.SetInt("livesFromScore", stats.livesFromScore); //Total free lives gotten from reaching score Thresholds
        PlayerPrefs.SetInt("hiScore", stats.hiScore); // High Score

        PlayerPrefs.SetInt("teleShots", stats.teleShots); //Total Teleporter Shots
        PlayerPrefs.SetInt("teleHits", stats.teleHits); //Total Enemies and/or Crates Hit
        PlayerPrefs.SetInt("teleKills", stats.teleKills); //Total Enemies killed from walls

        PlayerPrefs.SetInt("rayShots", stats.rayShots); //Total Raygun Shots
        PlayerPrefs.SetInt("rayHits", stats.rayHits); //Total Enemies Hit
        PlayerPrefs.SetInt("rayKills", stats.rayKills); //Total Enemies Killed

        PlayerPrefs.SetInt("roboKills", stats.roboKills); //Total Enemies Killed by Robopals

        PlayerPrefs.SetInt("tutDeathCount", stats.tutDeathCount); //Total times died on tutorial stage

        // Per-level values are stored as well, although Awake zeroes them right after loading
        // them.
        PlayerPrefs.SetInt("levelKills", stats.levelKills);
        PlayerPrefs.SetInt("levelDeaths", stats.levelDeaths);
        PlayerPrefs.SetInt("levelTele", stats.levelTele);
        PlayerPrefs.SetInt("levelTime", stats.levelTime);
        PlayerPrefs.SetInt("levelRoboAirtime", stats.levelRoboAirtime);
        PlayerPrefs.SetInt("levelPigeonAirtime", stats.levelPigeonAirtime);

        PlayerPrefs.SetInt("MaxFlips", stats.MaxFlips);
        PlayerPrefs.SetInt("switchFlips", stats.switchFlips);

        PlayerPrefs.SetInt("lpMaxFlips", stats.lpMaxFlips);
        PlayerPrefs.SetString("lpMaxFlipsName", stats.lpMaxFlipsName);
        PlayerPrefs.SetInt("lpFlips", stats.lpFlips);

        PlayerPrefs.SetInt("roboAirtime", stats.roboAirtime);

        PlayerPrefs.SetInt("bestTimeE1L01", stats.bestTimeE1L01);
        PlayerPrefs.SetInt("bestTimeE1L02", stats.bestTimeE1L02);
        PlayerPrefs.SetInt("bestTimeE1L03", stats.bestTimeE1L03);
        PlayerPrefs.SetInt("bestTimeE1L04", stats.bestTimeE1L04);
        PlayerPrefs.SetInt("bestTimeE1L05", stats.bestTimeE1L05);
        PlayerPrefs.SetInt("bestTimeE1L06", stats.bestTimeE1L06);
        PlayerPrefs.SetInt("bestTimeE2L07", stats.bestTimeE2L07);
        PlayerPrefs.SetInt("bestTimeE2L08", stats.bestTimeE2L08);
        PlayerPrefs.SetInt("bestTimeE2L09", stats.bestTimeE2L09);
        PlayerPrefs.SetInt("bestTimeE2L10", stats.bestTimeE2L10);
        PlayerPrefs.SetInt("bestTimeE2L11", stats.bestTimeE2L11);
        PlayerPrefs.SetInt("bestTimeE3L12", stats.bestTimeE3L12);
        PlayerPrefs.SetInt("bestTimeE3L13", stats.bestTimeE3L13);
        PlayerPrefs.SetInt("bestTimeE3L14", stats.bestTimeE3L14);
    }

    /// <summary>
    /// Chooses between restoring saved values and a full reset, based on the "Game Started" marker
    /// that SaveGamePrefs writes. Unity returns 0 for a missing int key and an empty string for a
    /// missing string key, so any key never written loads as zero or blank rather than failing.
    /// </summary>
    public virtual void LoadGamePrefs()
    {
        bool shouldContinue = false;

        if (PlayerPrefs.GetString("Game Started") == "yes")
        {
            if(debugBehavior)
                Debug.Log(gameObject.name + ".achievementSys.LoadGamePrefs(): Continue");
            shouldContinue = true;
        }
        else
        {
            if(debugBehavior)
                Debug.Log(gameObject.name + ".achievementSys.LoadGamePrefs(): New Game");
            shouldContinue = false;
        }

        // On a first run, Reset zeroes everything and its save writes the marker. This branch
        // therefore runs only while the PlayerPrefs store lacks that marker.
        if (!shouldContinue)
        {            
            Reset();
        }
        else 
        {
            cheevs.gameWin1Trophy = PlayerPrefs.GetInt("GameWin1Trophy");
            cheevs.gameHardWin1Trophy = PlayerPrefs.GetInt("GameHardWin1Trophy");
            cheevs.tutDeath1Trophy = PlayerPrefs.GetInt("TutDeath1Trophy");
            cheevs.kills100Trophy = PlayerPrefs.GetInt("Kills100Trophy");
            cheevs.kills500Trophy = PlayerPrefs.GetInt("Kills500Trophy");
            cheevs.tele50Trophy = PlayerPrefs.GetInt("Tele50Trophy");
            cheevs.tele500Trophy = PlayerPrefs.GetInt("Tele500Trophy");
            cheevs.eddy1Win1Trophy = PlayerPrefs.GetInt("eddyWin1Trophy");
            cheevs.eddy2Win1Trophy = PlayerPrefs.GetInt("eddy2Win1Trophy");
            cheevs.eddy3Win1Trophy = PlayerPrefs.GetInt("eddy3Win1Trophy");
            cheevs.lpAcquiredTrophy = PlayerPrefs.GetInt("lpAcquiredTrophy");
            cheevs.death100Trophy = PlayerPrefs.GetInt("deaths100Trophy");
            cheevs.lpTotalSeconds300Trophy = PlayerPrefs.GetInt("lpTotalSeconds300Trophy");
            cheevs.lpTimesDied50Trophy = PlayerPrefs.GetInt("lpTimesDied50Trophy");
            cheevs.roboMaxSecondsAlive60Trophy = PlayerPrefs.GetInt("roboMaxSecondsAlive60Trophy");
            cheevs.scoreFromPickups500Trophy = PlayerPrefs.GetInt("scoreFromPickups500Trophy");

            // Each key is read independently, so the order here does not need to match the order
            // in SaveGamePrefs.
            stats.gameCount = PlayerPrefs.GetInt("Game Count");
            stats.gameLoss = PlayerPrefs.GetInt("Game Loss");
            stats.gameWin = PlayerPrefs.GetInt("Game Win");
            stats.gameHardWin = PlayerPrefs.GetInt("Game Hard Win");
            stats.timesDied = PlayerPrefs.GetInt("Deaths");
            stats.kills = PlayerPrefs.GetInt("kills");
            stats.timesDied = PlayerPrefs.GetInt("Deaths");
            stats.lpTimesDied = PlayerPrefs.GetInt("Pigeon Deaths");
            stats.enemiesTeleported = PlayerPrefs.GetInt("Enemies Teleported");
            stats.enemiesCaptured = PlayerPrefs.GetInt("Enemies Captured");
            stats.cratesTeleported = PlayerPrefs.GetInt("Crates Teleported");
            stats.cratesCaptured = PlayerPrefs.GetInt("Crates Captured");
            stats.lpsAcquired = PlayerPrefs.GetInt("lps Acquired");
            stats.eddy1Defeats = PlayerPrefs.GetInt("eddy1Defeats");
            stats.eddy2Defeats = PlayerPrefs.GetInt("eddy2Defeats");
            stats.eddy3Defeats = PlayerPrefs.GetInt("eddy3Defeats");
            stats.lpTimesDeployed = PlayerPrefs.GetInt("lpTimesDeployed");
            stats.lpTotalSecondsAlive = PlayerPrefs.GetInt("lpTotalSecondsAlive");
            stats.lpMaxSecondsAlive = PlayerPrefs.GetInt("lpMaxSecondsAlive");
            stats.lpMaxSecondsAliveName = PlayerPrefs.GetString("lpMaxSecondsAliveName");
            stats.lpMinSecondsAlive = PlayerPrefs.GetInt("lpMinSecondsAlive");
            stats.lpMinSecondsAliveName = PlayerPrefs.GetString("lpMinSecondsAliveName");
            stats.roboMaxSecondsAlive = PlayerPrefs.GetInt("roboMaxSecondsAlive");
            stats.roboTimesDeployed = PlayerPrefs.GetInt("roboTimesDeployed");
            stats.numPickupsAcquired = PlayerPrefs.GetInt("numPickupsAcquired");
            stats.scoreFromPickups = PlayerPrefs.GetInt("scoreFromPickups");
            stats.lifePickupsFound = PlayerPrefs.GetInt("lifePickupsFound");
            stats.heartPickupsFound = PlayerPrefs.GetInt("heartPickupsFound");
            stats.scorePickupsFound = PlayerPrefs.GetInt("scorePickupsFound");
            stats.livesFromScore = PlayerPrefs.GetInt("livesFromScore");
            stats.hiScore = PlayerPrefs.GetInt("hiScore");
            stats.teleShots = PlayerPrefs.GetInt("teleShots");
            stats.teleHits = PlayerPrefs.GetInt("teleHits");
            stats.teleKills = PlayerPrefs.GetInt("teleKills");
            stats.rayShots = PlayerPrefs.GetInt("rayShots");
            stats.rayHits = PlayerPrefs.GetInt("rayHits");
            stats.rayKills = PlayerPrefs.GetInt("rayKills");
            stats.roboKills = PlayerPrefs.GetInt("roboKills");
            stats.tutDeathCount = PlayerPrefs.GetInt("tutDeathCount");
            // Accuracy is not stored; it is rebuilt as hits per shot times 100. For example, 30
            // hits from 40 shots gives 30/40 × 100 = 75. The shots > 0 guard avoids dividing by
            // zero, which with the float cast would give NaN or infinity rather than an error.
            // With no shots, the field keeps whatever value it already held.
            if (stats.teleShots > 0)
                stats.teleAccuracy = ((float)stats.teleHits / stats.teleShots) * 100f;
            if (stats.rayShots > 0)
                stats.rayAccuracy = ((float)stats.rayHits / stats.rayShots) * 100f;
            stats.levelKills = PlayerPrefs.GetInt("levelKills");
            stats.levelDeaths = PlayerPrefs.GetInt("levelDeaths");
            stats.levelTele = PlayerPrefs.GetInt("levelTele");
            stats.levelTime = PlayerPrefs.GetInt("levelTime");
            stats.levelRoboAirtime = PlayerPrefs.GetInt("levelRoboAirtime");
            stats.levelPigeonAirtime = PlayerPrefs.GetInt("levelPigeonAirtime");
            stats.MaxFlips = PlayerPrefs.GetInt("MaxFlips");
            stats.switchFlips = PlayerPrefs.GetInt("switchFlips");
            stats.lpMaxFlips = PlayerPrefs.GetInt("lpMaxFlips");
            stats.lpFlips = PlayerPrefs.GetInt("lpFlips");
            stats.roboAirtime = PlayerPrefs.GetInt("roboAirtime");
            stats.lpMaxFlipsName = PlayerPrefs.GetString("lpMaxFlipsName");
            stats.bestTimeE1L01 = PlayerPrefs.GetInt("bestTimeE1L01");
            stats.bestTimeE1L02 = PlayerPrefs.GetInt("bestTimeE1L02");
            stats.bestTimeE1L03 = PlayerPrefs.GetInt("bestTimeE1L03");
            stats.bestTimeE1L04 = PlayerPrefs.GetInt("bestTimeE1L04");
            stats.bestTimeE1L05 = PlayerPrefs.GetInt("bestTimeE1L05");
            stats.bestTimeE1L06 = PlayerPrefs.GetInt("bestTimeE1L06");
            stats.bestTimeE2L07 = PlayerPrefs.GetInt("bestTimeE2L07");
            stats.bestTimeE2L08 = PlayerPrefs.GetInt("bestTimeE2L08");
            stats.bestTimeE2L09 = PlayerPrefs.GetInt("bestTimeE2L09");
            stats.bestTimeE2L10 = PlayerPrefs.GetInt("bestTimeE2L10");
            stats.bestTimeE2L11 = PlayerPrefs.GetInt("bestTimeE2L11");
            stats.bestTimeE3L12 = PlayerPrefs.GetInt("bestTimeE3L12");
            stats.bestTimeE3L13 = PlayerPrefs.GetInt("bestTimeE3L13");
            stats.bestTimeE3L14 = PlayerPrefs.GetInt("bestTimeE3L14");
        }
    }

    public virtual void SteamUnlockTrophy (int id)
    {

    }

    /// <summary>
    /// Checks sixteen trophies in a fixed order. Each block runs only while its flag is 0 and its
    /// counter meets the threshold; it then starts a popup, sets the flag to 1, calls the matching
    /// unlock on the Steam client component when one is assigned, and saves. The flag is set even
    /// when stcJS is null, so a trophy earned without the client component is not sent by this
    /// method on any later call. Several trophies can fire in one call, each with its own save.
    /// </summary>
    public virtual void CheckTrophies()
    {
        // Both kill trophies read the same counter. If kills is 520 while both flags are still 0,
        // the 100 and 500 awards both fire in the same call, one after the other.
        if (cheevs.kills100Trophy == 0 && stats.kills >= 100)
        {
            if(debugBehavior)
                Debug.Log(gameObject.name + ".achievementSys.CheckTrophies() : Awarded kills100Trophy");
            AchievementPopup("Zom Nom Nom", "OmNomNom");
            cheevs.kills100Trophy = 1;
            if (stcJS) stcJS.SteamUnlockTrophyZomNomNom();
            SaveGamePrefs();
        }

        if (cheevs.kills500Trophy == 0 && stats.kills >= 500)
        {
            if(debugBehavior)
                Debug.Log(gameObject.name + ".achievementSys.CheckTrophies() : Awarded kills500Trophy");
            AchievementPopup("Undeader-er", "Undeader");
            cheevs.kills500Trophy = 1;
            if (stcJS) stcJS.SteamUnlockTrophyUndeader();
            SaveGamePrefs();
        }

        // Crates and enemies teleported are summed. For example, 30 crates plus 20 enemies reaches
        // 50 and awards this trophy; the 500 tier below uses the same sum.
        if (cheevs.tele50Trophy == 0 && stats.cratesTeleported + stats.enemiesTeleported >= 50)
        {
            if(debugBehavior)
                Debug.Log(gameObject.name + ".achievementSys.CheckTrophies() : Awarded tele50Trophy");
            AchievementPopup("Teleportation 101", "Intro to Teleporting");
            cheevs.tele50Trophy = 1;
            if (stcJS) stcJS.SteamUnlockTrophyTeleport101();
            SaveGamePrefs();
        }

        if (cheevs.tele500Trophy == 0 && stats.cratesTeleported + stats.enemiesTeleported >= 500)
        {
            if(debugBehavior)
                Debug.Log(gameObject.name + ".achievementSys.CheckTrophies() : Awarded tele500Trophy");
            AchievementPopup("Tesla Movers Inc.", "Tesla Movers");
            cheevs.tele500Trophy = 1;
            if (stcJS) stcJS.SteamUnlockTrophyTeslaMover();
            SaveGamePrefs();
        }
     
        // A single tutorial death is enough, because the threshold is 1.
        if (cheevs.tutDeath1Trophy == 0 && stats.tutDeathCount >= 1)
        {
            if(debugBehavior)
                Debug.Log(gameObject.name + ".achievementSys.CheckTrophies() : Awarded tutDeathTrophy");
            AchievementPopup("Oh dear...", "Oh Dear");
            cheevs.tutDeath1Trophy = 1;
            if (stcJS) stcJS.SteamUnlockTrophyOhDear();
            SaveGamePrefs();
        }

        if (cheevs.gameWin1Trophy == 0 && stats.gameWin >= 1)
        {
            if(debugBehavior)
                Debug.Log(gameObject.name + ".achievementSys.CheckTrophies() : Awarded gameWin1Trophy");
            AchievementPopup("Winner Winner!", "Chicken Dinner");
            cheevs.gameWin1Trophy = 1;
            if (stcJS) stcJS.SteamUnlockTrophyChickenDinner();
            SaveGamePrefs();
        }

        // Here the unlock call comes before the flag is set, unlike the other blocks. The outcome
        // is the same, because nothing between the two lines reads the flag.
        if (cheevs.gameHardWin1Trophy == 0 && stats.gameHardWin >= 1)
        {
            if(debugBehavior)
                Debug.Log(gameObject.name + ".achievementSys.CheckTrophies() : Awarded gameHardWin1Trophy");
            AchievementPopup("ALL HAIL!", "All Hail");
            if (stcJS) stcJS.SteamUnlockTrophyAllHail();
            cheevs.gameHardWin1Trophy = 1;
            SaveGamePrefs();
        }
        // Each of the three boss counters awards its own trophy on its first recorded defeat.
        if (cheevs.eddy1Win1Trophy == 0 && stats.eddy1Defeats >= 1)
        {
            if(debugBehavior)
                Debug.Log(gameObject.name + ".achievementSys.CheckTrophies() : Awarded eddy1Win1Trophy");
            AchievementPopup("Thomas Wasn't Alone...", "Thomas Wasnt Alone");
            cheevs.eddy1Win1Trophy = 1;
            if (stcJS) stcJS.SteamUnlockTrophyBoss1();
            SaveGamePrefs();
        }
        if (cheevs.eddy2Win1Trophy == 0 && stats.eddy2Defeats >= 1)
        {
            if(debugBehavior)
                Debug.Log(gameObject.name + ".achievementSys.CheckTrophies() : Awarded eddy2Win1Trophy");
            AchievementPopup("You mean 'Mecha-FAIL'", "Mecha Fail");
            cheevs.eddy2Win1Trophy = 1;
            if (stcJS) stcJS.SteamUnlockTrophyBoss2();
            SaveGamePrefs();
        }
        if (cheevs.eddy3Win1Trophy == 0 && stats.eddy3Defeats >= 1)
        {
            if(debugBehavior)
                Debug.Log(gameObject.name + ".achievementSys.CheckTrophies() : Awarded eddy3Win1Trophy");
            AchievementPopup("SIXTY-SIX", "Zedison");
            cheevs.eddy3Win1Trophy = 1;
            if (stcJS) stcJS.SteamUnlockTrophyBoss3();
            SaveGamePrefs();
        }

        if (cheevs.death100Trophy == 0 && stats.timesDied >= 100)
        {
            if(debugBehavior)
                Debug.Log(gameObject.name + ".achievementSys.CheckTrophies() : Awarded death100Trophy");
            AchievementPopup("Commitment", "Commitment");
            cheevs.death100Trophy = 1;
            if (stcJS) stcJS.SteamUnlockTrophyCommitment();
            SaveGamePrefs();
        }


        if (cheevs.lpAcquiredTrophy == 0 && stats.lpsAcquired >= 1)
        {
            if(debugBehavior)
                Debug.Log(gameObject.name + ".achievementSys.CheckTrophies() : Awarded lpAcquiredTrophy");
            AchievementPopup("Life Partner", "Life Partner");
            cheevs.lpAcquiredTrophy = 1;
            if (stcJS) stcJS.SteamUnlockTrophyLifePartner();
            SaveGamePrefs();
        }

        // Uses the running pigeon total, not a single pigeon's best time, so many short flights
        // add up. For example, ten pigeons alive 30 seconds each reach 300.
        if (cheevs.lpTotalSeconds300Trophy == 0 && stats.lpTotalSecondsAlive >= 300)
        {
            if(debugBehavior)
                Debug.Log(gameObject.name + ".achievementSys.CheckTrophies() : Awarded lpTotalSeconds500Trophy");
            AchievementPopup("Air Time", "Air Time");
            cheevs.lpTotalSeconds300Trophy = 1;
            if (stcJS) stcJS.SteamUnlockTrophyAirTime();
            SaveGamePrefs();
        }

        // This comparison and the two below use strict greater-than, so for integer counters they
        // need 51 pigeon deaths, 61 robot seconds and 501 pickup score. The blocks above fire at
        // exactly their threshold.
        if (cheevs.lpTimesDied50Trophy == 0 && stats.lpTimesDied > 50)
        {
            if(debugBehavior)
                Debug.Log(gameObject.name + ".achievementSys.CheckTrophies() : Awarded lpTimesDied50Trophy");
            AchievementPopup("Pigeonicide", "Pigeonicide");
            cheevs.lpTimesDied50Trophy = 1;
            if (stcJS) stcJS.SteamUnlockTrophyPigeonicide();
            SaveGamePrefs();
        }

        // Compares the stored best single survival time, not a running total, so one deployment
        // must outlast the threshold.
        if (cheevs.roboMaxSecondsAlive60Trophy == 0 && stats.roboMaxSecondsAlive > 60)
        {
            if(debugBehavior)
                Debug.Log(gameObject.name + ".achievementSys.CheckTrophies() : Awarded roboMaxSecondsAlive60Trophy");
            AchievementPopup("Fly the Friendly Skies", "Fly the Friendly Skies");
            cheevs.roboMaxSecondsAlive60Trophy = 1;
            if (stcJS) stcJS.SteamUnlockTrophyRoboFly();
            SaveGamePrefs();
        }

        if (cheevs.scoreFromPickups500Trophy == 0 && stats.scoreFromPickups > 500)
        {
            if(debugBehavior)
                Debug.Log(gameObject.name + ".achievementSys.CheckTrophies() : Awarded scoreFromPickups500Trophy");
            AchievementPopup("MY PRECIOUS", "My Precious");
            cheevs.scoreFromPickups500Trophy = 1;
            if (stcJS) stcJS.SteamUnlockTrophyPrecious();
            SaveGamePrefs();
        }
    }



    /// <summary>
    /// Registers the instance and loads saved values before any Start runs. ClearLevelValues must
    /// follow LoadGamePrefs, otherwise the per-level values read from the last save would carry
    /// into this session. It also saves the cleared values.
    /// </summary>
    public virtual void Awake()
    {
        _instance = this;
        LoadGamePrefs();
        ClearLevelValues();
    }

    // Use this for initialization
    public virtual void Start()
    {
        // Looks up the client by tag. When no object carries the tag, the method returns early and
        // stcJS keeps whatever the inspector assigned, possibly null, which the checks in
        // CheckTrophies allow for.
        GameObject steamTeslaClientObj = GameObject.FindGameObjectWithTag("SteamTeslaClient");
        if (!steamTeslaClientObj)
            return;
        
        // If the tagged object lacks the component, stcJS ends up null and only a warning is
        // logged. Awards are then recorded in PlayerPrefs alone.
        stcJS = (SteamTeslaClientJS) steamTeslaClientObj.GetComponent(typeof(SteamTeslaClientJS));
        if (!stcJS)
            Debug.LogWarning("error");
    }

    /// <summary>
    /// Final save when the component is destroyed, as on scene unload or quit, so counter changes
    /// since the last award or level clear are written.
    /// </summary>
    public virtual void OnDestroy()
    {
        SaveGamePrefs();
    }

    /// <summary>
    /// Relies on Unity's overloaded null test, so a destroyed instance is reported as null even
    /// though the static field still holds the reference. Callers must handle a null result.
    /// </summary>
    public static achievementSys Get()
    {
        if (!_instance)
        {
            return null;
        }

        return _instance;
    }

    /// <summary>
    /// Runs the trophy checks every physics step rather than on each stat change, so an award
    /// appears within one fixed timestep after its counter crosses the threshold. Until a trophy
    /// fires, each check costs only a flag and counter comparison.
    /// </summary>
    public virtual void FixedUpdate()
    {
        CheckTrophies();
    }

    /// <summary>
    /// Shows the popup only when a game controller instance exists; otherwise the award is still
    /// recorded but nothing appears. The coroutine runs on this component, so it stops if this
    /// object is deactivated or destroyed.
    /// </summary>
    public virtual void AchievementPopup(string text, string spriteName)
    {
        if(gameController.Get()) StartCoroutine(gameController.Get().AchievementPopup(text, spriteName, popupTimer));
    }
}
