/*
 * Start runs as a coroutine. When a clip is set, it gets an AudioSource from gCommon.AddAudio,
 * with panLevel 0 if Is2dClip is set, and plays it after delay seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class OnSpawnPlayClip : MonoBehaviour
{
	public AudioClip		clip;
	private AudioSource		src;
	public float			delay			=	1.0f;
	public int				priority		=	128;
	public bool				Is2dClip		=	false;
	
	
	public virtual IEnumerator Start()
	{
		if (clip)
		{
			src = gCommon.AddAudio( gameObject, clip, false, false, 1, priority );
			
			if (Is2dClip)
				src.panLevel = 0;
			
		}
		if (src)
		{
			yield return new WaitForSeconds( delay );
			
			src.Play();
		}
	}
	
}
