/// <summary>
/// States and events the player's animation is driven with (PlayerAnimationManager). Except for
/// none and normal, each plays the clip of the same name.
/// </summary>
[System.Serializable]
public enum CharacterState
{
	none,
	normal,
	Idle,
	Scouting,
	Falldeath
}
