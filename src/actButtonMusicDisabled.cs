/*
 * Click handler that turns music on through the GameData settings, if GameData exists.
 */
using UnityEngine;

[System.Serializable]
public class actButtonMusicDisabled : MonoBehaviour
{



public virtual void onClick()
{
	if (GameData.Get())
		GameData.Get().settings.sound.ToggleMusicOn();
}









}// END   actButtonMusicDisabled   CLASS
