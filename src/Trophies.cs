using UnityEngine;

[System.Serializable]
public class Trophies
{
	// kill achievements
	public int kills100Trophy;
	public int kills500Trophy;

	// tele achievements
	public int tele50Trophy;
	public int tele500Trophy;
	
	// death achievements
	public int tutDeath1Trophy;
	public int death100Trophy;
	
	// Win achievements
	public int gameWin1Trophy;
	public int gameHardWin1Trophy;
	public int eddy1Win1Trophy;
	public int eddy2Win1Trophy;
	public int eddy3Win1Trophy;

	// little pigeons achievements
	public int lpAcquiredTrophy;
	public int lpTotalSeconds300Trophy;
	public int lpTimesDied50Trophy;

	// robot achievements
	public int roboMaxSecondsAlive60Trophy;
	
	// Pickups achievements
	public int scoreFromPickups500Trophy;
}
