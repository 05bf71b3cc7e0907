/*
 * Click handler that turns master sound on through the GameData settings, if a GameData instance
 * exists.
 */
using UnityEngine;

[System.Serializable]
public class actButtonMasterDisabled : MonoBehaviour
{



public virtual void onClick()
{
	if (GameData.Get())
		GameData.Get().settings.sound.ToggleMasterOn();
}









}// END   actButtonMasterDisabled   CLASS
