/*
 * Flashes a set of bones on a SmoothMoves skeleton, once per request. StartFlashing only raises
 * isFlashing. When Update sees isFlashing true while wasFlashing is false, it starts the doFlash
 * coroutine once and sets wasFlashing. The coroutine waits out the flash, then endFlash clears
 * isFlashing and stops the bone flashes. The next Update then clears wasFlashing, so a later
 * request can start a new flash.
 */
using UnityEngine;
using System.Collections;

using SmoothMoves;

[System.Serializable]
public class HitIndicator : MonoBehaviour
{
	public bool debugBehavior;

	public SmoothMoves.BoneAnimation skeleton;
	public string[] boneNames;

	public bool isFlashing = false;
	public bool wasFlashing = false;
	public float flashDuration = 1.0f;
	public int flashIntervals = 4;
	public float flashIntervalDuration;
	public Color flashOnColor = new Color( 255, 0, 0 );
	public float flashOnWeight = .50f;
	public Color flashOffColor = new Color( 255, 255, 255 );
	public float flashOffWeight = .50f;
	
	// Use this for initialization
	protected void Start()
	{
		if( debugBehavior )	Debug.Log( gameObject.name + ".HitIndicator : initializing" );

		wasFlashing = isFlashing = false;
		// Splits the total time into equal on/off intervals: 1.0 s over 4 intervals gives 0.25 s
		// each.
		flashIntervalDuration = flashDuration / flashIntervals;
	}
	
	// Update is called once per frame
	protected void Update()
	{
		if( isFlashing )
		{
			if( !wasFlashing )
			{
				StartCoroutine( doFlash() );
				wasFlashing = true;
			}
		}
		else if( wasFlashing ) wasFlashing = false;
	}

	private IEnumerator doFlash()
	{
		if( !skeleton )
		{
			Debug.LogWarning( gameObject.name + ".HitIndicator.doFlash() : skeleton not found" );
			yield break;
		}

		if( debugBehavior )	Debug.Log( gameObject.name + ".HitIndicator : start flashing" );

		foreach( string bone in boneNames )
		{
			// Null or empty entries in boneNames are skipped rather than passed to the skeleton.
			if( bone != string.Empty && bone != null )
				skeleton.FlashBoneColor( bone, flashOffColor, flashOffWeight, flashOnColor, flashOnWeight, flashIntervalDuration, flashIntervals, true );
		}

		yield return new WaitForSeconds( flashDuration );
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
		
		endFlash();
	}

	private void endFlash()
	{
		if( !isFlashing ) return;

		if( debugBehavior ) Debug.Log( gameObject.name + ".HitIndicator : done flashing" );

		isFlashing = false;

		if(skeleton)
			skeleton.StopAllFlashingBoneColors();
	}

	public void StartFlashing()
	{
		if( isFlashing ) return;
		
		if( debugBehavior ) Debug.Log( gameObject.name + ".HitIndicator : call to start flashing" );

		isFlashing = true;
	}
}
