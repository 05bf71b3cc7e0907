using UnityEngine;

/// <summary>
/// Halts and gives back the player's input. run, Jump and fireProjectile honour
/// gameController.inputStop, and birdMovement flies the scout while it is set.
/// </summary>
[System.Serializable]
public class TBWCharacterInput : MonoBehaviour
{
	public virtual void PauseInput()
	{
		gameController.inputStop = true;
	}

	public virtual void ResumeInput()
	{
		gameController.inputStop = false;
	}
}
