/*
 * Click handler that turns master sound off through the GameData settings, if a GameData instance
 * exists.
 */
using UnityEngine;

[System.Serializable]
public class actButtonMasterEnabled : MonoBehaviour
{



public virtual void onClick()
{
	if (GameData.Get())
		GameData.Get().settings.sound.ToggleMasterOff();
}









}// END   actButtonMasterEnabled   CLASS
