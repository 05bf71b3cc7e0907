using UnityEngine;

/// <summary>
/// The player's animation component, on the player's visual child. It plays clips on the player's
/// skeleton in the current pose: the aiming pose plays the "_MT" version of a clip, as
/// gCommon.playAnim does.
/// </summary>
[System.Serializable]
public class PlayerAnimationManager : MonoBehaviour
{
	// fireProjectile casts its int pose to this: 0 normal, 1 aiming
	public enum pose
	{
		normal = 0,
		aiming = 1
	}

	public enum direction
	{
		right,
		left
	}

	public SmoothMoves.BoneAnimation skeleton;

	public pose currentPose = pose.normal;
	public direction currentDirection = direction.right;

	// the clip the normal state plays
	public string idleAnim = "Idle";

	// the state the character is in, and the one-off event played on top of it
	public CharacterState currentState = CharacterState.normal;
	public CharacterState currentEvent = CharacterState.none;

	// the last clip asked for, without the pose suffix
	private string currentAnim = string.Empty;

	public virtual void Update()
	{
		// once the event's clip is over, go back to the state's clip
		if (currentEvent != CharacterState.none && !skeleton.IsPlaying(GetPosedName(currentAnim)))
		{
			currentEvent = CharacterState.none;
			PlayState(currentState);
		}
	}

	public virtual void SetPose(pose p)
	{
		// SetFiremode calls this every frame, so the clip is only replayed when the pose changes
		if (currentPose == p)
			return;

		currentPose = p;
		if (currentAnim != string.Empty)
			PlayPosedAnimation(currentAnim);
	}

	/// <summary>
	/// Plays the clip for the current pose, e.g. "Idle" or "Idle_MT".
	/// </summary>
	public virtual void PlayPosedAnimation(string anim)
	{
		currentAnim = anim;
		skeleton.Play(GetPosedName(anim));
	}

	public virtual string GetPosedName(string anim)
	{
		if (currentPose == pose.aiming) return anim + "_MT";
		return anim;
	}

	/// <summary>
	/// Plays a one-off event (e.g. Scouting) on top of the current state.
	/// </summary>
	public virtual void CharacterAnimationEvent(CharacterState characterEvent)
	{
		CharacterAnimationEvent(currentState, characterEvent);
	}

	/// <summary>
	/// Puts the character in state and plays characterEvent now (none for no event); when the
	/// event's clip is over, the state's clip plays. E.g. (Idle, Falldeath) plays the fall, then
	/// idles.
	/// </summary>
	public virtual void CharacterAnimationEvent(CharacterState state, CharacterState characterEvent)
	{
		currentState = state;
		currentEvent = characterEvent;

		Face();

		if (currentEvent != CharacterState.none) PlayPosedAnimation(currentEvent.ToString());
		else PlayState(currentState);
	}

	public virtual void PlayState(CharacterState state)
	{
		if (state == CharacterState.none)
			return;

		if (state == CharacterState.normal) PlayPosedAnimation(idleAnim);
		else PlayPosedAnimation(state.ToString());
	}

	/// <summary>
	/// Turns the visual to currentDirection by the sign of its x scale (positive faces right).
	/// </summary>
	public virtual void Face()
	{
		Vector3 scale = transform.localScale;
		if ((currentDirection == direction.right) != (scale.x > 0))
		{
			scale.x = -scale.x;
			transform.localScale = scale;
		}
	}
}
