/*
 * Holds one player's game statistics as public fields: integer counters for games, deaths, tele
 * ray use, eddy defeats, pickups, shots, level totals and per-level best times, plus two float
 * accuracy fields and three name strings. The class has no logic beyond its constructor, so every
 * count, ratio and comparison is worked out by the code that uses it.
 */
using UnityEngine;

[System.Serializable]
public class Stats
{
	// general
	public int gameCount;
	public int gameLoss;
	public int gameWin;
	public int gameHardWin;
	public int timesDied;
	public int tutDeathCount;
	
	// tele ray
	public int kills;
	public int enemiesTeleported;
	public int enemiesCaptured;
	public int cratesTeleported;
	public int cratesCaptured;

	// egg eddies
	public int eddy1Defeats;
	public int eddy2Defeats;
	public int eddy3Defeats;

	// little pigeons stats
	public int lpsAcquired;
	public int lpTimesDied;
	public int lpTimesDeployed;
	public int lpTotalSecondsAlive;
	public int lpMaxSecondsAlive;
	public string lpMaxSecondsAliveName;
	/// <summary>
	/// Like every int field here, this is 0 on a new object, so a fresh record reports a minimum of
	/// 0 rather than an empty value.
	/// </summary>
	public int lpMinSecondsAlive;
	public string lpMinSecondsAliveName;
	public int switchFlips;
	public int MaxFlips;
	public int lpMaxFlips;
	public string lpMaxFlipsName;
	public int lpFlips;
	
	// robot stats
	public int roboMaxSecondsAlive;
	public int roboTimesDeployed;
	
	// Pickups stats
	public int numPickupsAcquired;
	public int scoreFromPickups;
	public int lifePickupsFound;
	public int heartPickupsFound;
	public int scorePickupsFound;
	public int livesFromScore;
	public int hiScore;
	
	// hit/miss stats
	public int teleShots;
	public int teleHits;
	public float teleAccuracy;
	public int teleKills;
	public int rayShots;
	public int rayHits;
	public float rayAccuracy;
	public int rayKills;

	// level stats
	public int roboKills;
	public int roboAirtime;

	public int levelKills;
	public int levelDeaths;
	public int levelTele;
	public int levelTime;
	public int levelRoboAirtime;
	public int levelPigeonAirtime;
	
	// best times
	public int bestTimeE1L01;
	public int bestTimeE1L02;
	public int bestTimeE1L03;
	public int bestTimeE1L04;
	public int bestTimeE1L05;
	public int bestTimeE1L06;
	
	public int bestTimeE2L07;
	public int bestTimeE2L08;
	public int bestTimeE2L09;
	public int bestTimeE2L10;
	public int bestTimeE2L11;
	
	public int bestTimeE3L12;
	public int bestTimeE3L13;
	public int bestTimeE3L14;

	/// <summary>
	/// Without these assignments the three name strings would start as null; the numeric fields
	/// stay at their default of 0.
	/// </summary>
	public Stats()
	{
	    lpMaxSecondsAliveName = string.Empty;
	    lpMinSecondsAliveName = string.Empty;
        lpMaxFlipsName = string.Empty;
	}
}
