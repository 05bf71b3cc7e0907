/*
 * Holds the player's sound effects as pairs of an AudioClip and an AudioSource, one pair per
 * sound. SetupSounds, an override of baseSounds, creates a source through AddAudio for each clip
 * that is set and lacks one. Each Play method passes its own source to the inherited Play. A
 * static instance set in Awake lets other code reach the component through Get.
 */
using UnityEngine;

/// <summary>
/// The player's sounds: one clip and one AudioSource per sound. A sound without a clip is skipped
/// silently.
/// </summary>
[System.Serializable]
public class NewPlayerSounds : baseSounds {

	/// <summary>
	/// Each Awake overwrites this, so with more than one NewPlayerSounds the last one to wake is
	/// the one returned.
	/// </summary>
	[System.NonSerialized]
	protected static NewPlayerSounds _instance;

	public AudioClip footstepClip;
	public AudioSource footstepSrc;

	public AudioClip laserClip;
	public AudioSource laserSrc;

	public AudioClip scoutSummonClip;
	public AudioSource scoutSummonSrc;

	public AudioClip scoutDeathClip;
	public AudioSource scoutDeathSrc;

	public AudioClip hurtClip;
	public AudioSource hurtSrc;

	public AudioClip healClip;
	public AudioSource healSrc;

	public AudioClip deathClip;
	public AudioSource deathSrc;

	public AudioClip cancelNarratorClip;
	public AudioSource cancelNarratorSrc;

	public AudioClip limboZapClip;
	public AudioSource limboZapSrc;

	public AudioClip limboCaptureClip;
	public AudioSource limboCaptureSrc;

	public AudioClip limboReleaseClip;
	public AudioSource limboReleaseSrc;

	public virtual void Awake() {
		_instance = this;
	}

	/// <summary>
	/// The Unity object test makes a destroyed component read as null here too.
	/// </summary>
	public static NewPlayerSounds Get() {
		if (!_instance) return null;
		return _instance;
	}

	/// <summary>
	/// Every source is made with the same arguments apart from its clip. A sound whose source is
	/// already set is left alone, so a second call adds nothing.
	/// </summary>
	public override void SetupSounds() {
		if (footstepClip && !footstepSrc)
			footstepSrc = AddAudio(footstepClip, false, false, 1.0f, priority);
		if (laserClip && !laserSrc)
			laserSrc = AddAudio(laserClip, false, false, 1.0f, priority);
		if (scoutSummonClip && !scoutSummonSrc)
			scoutSummonSrc = AddAudio(scoutSummonClip, false, false, 1.0f, priority);
		if (scoutDeathClip && !scoutDeathSrc)
			scoutDeathSrc = AddAudio(scoutDeathClip, false, false, 1.0f, priority);
		if (hurtClip && !hurtSrc)
			hurtSrc = AddAudio(hurtClip, false, false, 1.0f, priority);
		if (healClip && !healSrc)
			healSrc = AddAudio(healClip, false, false, 1.0f, priority);
		if (deathClip && !deathSrc)
			deathSrc = AddAudio(deathClip, false, false, 1.0f, priority);
		if (cancelNarratorClip && !cancelNarratorSrc)
			cancelNarratorSrc = AddAudio(cancelNarratorClip, false, false, 1.0f, priority);
		if (limboZapClip && !limboZapSrc)
			limboZapSrc = AddAudio(limboZapClip, false, false, 1.0f, priority);
		if (limboCaptureClip && !limboCaptureSrc)
			limboCaptureSrc = AddAudio(limboCaptureClip, false, false, 1.0f, priority);
		if (limboReleaseClip && !limboReleaseSrc)
			limboReleaseSrc = AddAudio(limboReleaseClip, false, false, 1.0f, priority);
	}

	// Play (baseSounds) skips a missing source.
	public virtual void PlayFootstep() { Play(footstepSrc); }
	public virtual void PlayLaser() { Play(laserSrc); }
	public virtual void PlayScoutSummon() { Play(scoutSummonSrc); }
	public virtual void PlayScoutDeath() { Play(scoutDeathSrc); }
	public virtual void PlayHurt() { Play(hurtSrc); }
	public virtual void PlayHeal() { Play(healSrc); }
	public virtual void PlayDeath() { Play(deathSrc); }
	public virtual void PlayCancelNarrator() { Play(cancelNarratorSrc); }
	public virtual void PlayLimboZap() { Play(limboZapSrc); }
	public virtual void PlayLimboCapture() { Play(limboCaptureSrc); }
	public virtual void PlayLimboRelease() { Play(limboReleaseSrc); }
}
