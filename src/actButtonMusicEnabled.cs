/*
 * Click handler that turns music off through the GameData settings, if GameData exists.
 */
using UnityEngine;

[System.Serializable]
public class actButtonMusicEnabled : MonoBehaviour
{



public virtual void onClick()
{
	if (GameData.Get())
		GameData.Get().settings.sound.ToggleMusicOff();
}








}// END   actButtonMusicEnabled   CLASS
