/*
 * Drives a SmoothMoves skeleton's clips and the object's left/right facing. Start builds mirrored
 * left and right scales from the object's own scale, faces the start direction and plays
 * startingPose. playAnim and crossAnim look a clip up by name in animations, record its position
 * as animIndex and keep the prior position in animPrev. stopAnim sets animIndex to -1, so the next
 * play goes through the not-playing check. face swaps localScale to the stored scale, and
 * CheckFace reapplies it.
 */
using UnityEngine;

using SmoothMoves;

[System.Serializable]
public class animManager : MonoBehaviour{
	public SmoothMoves.BoneAnimation skeleton;
	public directions spriteStartDir = directions.right;

	/// <summary>
	/// These scales are static, so every animManager shares the pair most recently set by any
	/// Start.
	/// </summary>
	[System.NonSerialized]
	static public Vector3 leftScale;
	[System.NonSerialized]
	static public Vector3 rightScale;
	[System.NonSerialized]
	static public directions right = directions.right;
	[System.NonSerialized]
	static public directions left = directions.left;

	private directions direction = right;
	public bool debugBehavior;
	public string startingPose;

	public string[] animations;
	/// <summary>
	/// -1 means no clip is tracked; it is both the starting value and the value after stopAnim.
	/// </summary>
	private int animIndex = -1;
	private int animPrev = -1;
	
	// Use this for initialization
	public void Start(){
		if(debugBehavior) print( "animManager.Start(): initializing animation manager for " + gameObject.name );

		if( right == spriteStartDir )
		{
			// Both scales start as the current scale and one gets its x negated, e.g. (2,1,1)
			// gives right (2,1,1) and left (-2,1,1).
			rightScale = leftScale = gameObject.transform.localScale;
			leftScale.x *= -1;
			
			face(right);
		}
		else if( left == spriteStartDir )
		{
			rightScale = leftScale = gameObject.transform.localScale;
			rightScale.x *= -1;
			
			face(left);
		}

		playAnim( startingPose );
	}

	public void face( directions dir )
	{
		if( debugBehavior )
		{
			string facing = null;
			if( left == dir ) facing = "left";
			else if( right == dir ) facing = "right";
			
			print( "animManager.face(): set facing to " + facing );		
		}

		// When direction already matches, the scale is not reassigned here, but CheckFace below
		// still restores it if it no longer equals the stored one.
		if( direction != dir )
		{
			if( left == dir )
			{
				gameObject.transform.localScale = leftScale;
				direction = left;
			}
			else if( right == dir )
			{
				gameObject.transform.localScale = rightScale;
				direction = right;
			}
		}
		
		CheckFace();
	}

	public void stopAnim(){
		if( debugBehavior ) print( "animManager.stopAnim(): stopping animation for " + gameObject.name );

		if(skeleton)
		{
			skeleton.Stop();
			animPrev = animIndex;
			animIndex = -1;
		}
	}

	public void playAnim( string name ){
		if( debugBehavior ) print( "animManager.playAnim(): playing animation [" + name + "] for " + gameObject.name );

		if( name == string.Empty )
		{
			print("animManager.playAnim(): BUG:  no animation name was given");
		}
		else if( skeleton )
		{
			int i = 0;
			foreach( string anim in animations )
			{
				if(anim == name)
				{
					// With no tracked clip, a clip already playing on the skeleton is not
					// restarted; with a tracked clip, Play is called again even for the same clip.
					if( -1 == animIndex )
					{
						if(!skeleton.IsPlaying(anim))
						{
							skeleton.Play(anim); 
							// animPrev changes only when the index actually moves: going 2 then 5
							// gives animPrev 2, and replaying 5 keeps it. After stopAnim (animPrev
							// 5, animIndex -1), playing 3 sets animPrev to -1.
							if( animPrev != animIndex && animIndex != i ) animPrev = animIndex;
							animIndex = i;
						}
						else print( "animManager.playAnim(): BUG:  animation [" + name + "] was already playing" );
					}
					else
					{
						skeleton.Play(anim);
						
						if( animPrev != animIndex && animIndex != i ) animPrev = animIndex;
						animIndex = i;
					}
					
					return;
				}
				i++;
			}
			print("animManager.playAnim(): BUG:  no animation by given name [" + name + "] in library");
		}
		else print("animManager.playAnim(): BUG:  no destination skeleton found");
	}
	
	public void crossAnim( string name )
	{
		if( debugBehavior ) print( "animManager.crossAnim(): crossfading to animation [" + name + "] for " + gameObject.name );

		if(skeleton)
		{
			int i = 0;
			foreach( string anim in animations )
			{
				if(anim == name)
				{
					if( -1 == animIndex )
					{
						if(!skeleton.IsPlaying(anim))
						{
							skeleton.CrossFade(anim); 
							if( animPrev != animIndex && animIndex != i ) animPrev = animIndex;
							animIndex = i;
						}
						else print( "animManager.crossAnim(): BUG:  animation [" + name + "] was already playing" );
					}
					else
					{
						// When something is already tracked the clip is crossfaded from it.
						skeleton.CrossFade(anim);
						
						if( animPrev != animIndex && animIndex != i ) animPrev = animIndex;
						animIndex = i;
					}
					
					return;
				}
				i++;
			}
			print("animManager.crossAnim(): BUG:  no animation by given name [" + name + "] in library");
		}
		else print("animManager.crossAnim(): BUG:  no destination skeleton found");	
	}

	public directions GetDir(){
		return direction;
	}
	
	public bool GetDirB(){
		if(direction == left){
			return true;
		}
		return false;
	}

	public bool IsPlaying(){
		return skeleton.isPlaying;
	}

	/// <summary>
	/// Without a skeleton this returns the boxed integer 0, so callers get an object either way.
	/// </summary>
	public object GetSkeleton(){
		if(skeleton){
			return skeleton;
		}
		return 0;
	}

	public void CheckFace()
	{
		if( left == direction )
		{
			if( debugBehavior ) print( "animManager.CheckFace(): target is left" );

			if( gameObject.transform.localScale != leftScale )
			{
				if( debugBehavior ) print( "animManager.CheckFace(): now facing left" );
				gameObject.transform.localScale = leftScale;
			}
			else if( debugBehavior ) print( "animManager.CheckFace(): already facing left" );
		}
		else if( right == direction )
		{
			if( debugBehavior ) print( "animManager.CheckFace(): target is right" );

			if( gameObject.transform.localScale != rightScale )
			{
				if( debugBehavior ) print( "animManager.CheckFace(): now facing right" );
			    gameObject.transform.localScale = rightScale;
			}
			else if( debugBehavior ) print( "animManager.CheckFace(): already facing right" );
		}
	}
}
