/*
 * Holds an optional clip, an AudioSource and an odds value for each enemy sound event.
 * SetupSounds, which baseSounds runs on start and on each level load, creates a source for every
 * assigned clip that has none. Each Play method rolls gMath.Percentile and plays its source only
 * when the roll is at or below the matching odds. Event code can therefore call any Play method
 * every time without first checking for a missing clip.
 */
using UnityEngine;

[System.Serializable]
public class aiSounds : baseSounds {
	
	public AudioClip spawnClip;
	public AudioSource spawnSrc;
	/// <summary>
	/// Odds are compared with &lt;= against the roll, so a larger value plays the sound more often;
	/// idle and active default to 1 rather than 50, so for the same number of calls they sound far
	/// less often than the other events.
	/// </summary>
	public float spawnOdds = 50;
	
	public AudioClip deathClip;
	public AudioSource deathSrc;
	public float deathOdds = 50;
	
	public AudioClip hurtClip;
	public AudioSource hurtSrc;
	public float hurtOdds = 50;
	
	public AudioClip healClip;
	public AudioSource healSrc;
	public float healOdds = 50;
	
	
	public AudioClip idleClip;
	public AudioSource idleSrc;
	public float idleOdds = 1;
	
	public AudioClip activeClip;
	public AudioSource activeSrc;
	public float activeOdds = 1;
	
	public AudioClip targetFoundClip;
	public AudioSource targetFoundSrc;
	public float targetFoundOdds = 50;
	
	public AudioClip targetLostClip;
	public AudioSource targetLostSrc;
	public float targetLostOdds = 50;
	
	public AudioClip attack1Clip;
	public AudioSource attack1Src;
	public float attack1Odds = 50;
	
	public AudioClip attack2Clip;
	public AudioSource attack2Src;
	public float attack2Odds = 50;
	
	public AudioClip attack3Clip;
	public AudioSource attack3Src;
	public float attack3Odds = 50;
	
	public AudioClip attack4Clip;
	public AudioSource attack4Src;
	public float attack4Odds = 50;
	
	public AudioClip footstepClip;
	public AudioSource footstepSrc;
	public float footstepOdds = 50;

	public AudioClip zapClip;
	public AudioSource zapSrc;
	public float zapOdds = 50;
	
	/// <summary>
	/// Each new source is non-looping, not played on awake, at full volume and uses the inherited
	/// priority. The !src test stops a second source being added when this runs again after a level
	/// load, and it also keeps any source assigned by hand.
	/// </summary>
	public override void SetupSounds () {
		
		if (spawnClip && !spawnSrc){ 
			spawnSrc = AddAudio(spawnClip, false, false, 1.0f, priority);}
		if (deathClip && !deathSrc){ 
			deathSrc = AddAudio(deathClip, false, false, 1.0f, priority);}
		if (idleClip && !idleSrc){ 
			idleSrc = AddAudio(idleClip, false, false, 1.0f, priority);}

		if (activeClip && !activeSrc){ 
			activeSrc = AddAudio(activeClip, false, false, 1.0f, priority);}

		if (targetFoundClip && !targetFoundSrc){ 
			targetFoundSrc = AddAudio(targetFoundClip, false, false, 1.0f, priority);}
		if (targetLostClip && !targetLostSrc){ 
			targetLostSrc = AddAudio(targetLostClip, false, false, 1.0f, priority);}

		if (attack1Clip && !attack1Src){ 
			attack1Src = AddAudio(attack1Clip, false, false, 1.0f, priority);}
		if (attack2Clip && !attack2Src){ 
			attack2Src = AddAudio(attack2Clip, false, false, 1.0f, priority);}
		if (attack3Clip && !attack3Src){ 
			attack3Src = AddAudio(attack3Clip, false, false, 1.0f, priority);}
		if (attack4Clip && !attack4Src){ 
			attack4Src = AddAudio(attack4Clip, false, false, 1.0f, priority);}

		if (footstepClip && !footstepSrc){ 
			footstepSrc = AddAudio(footstepClip, false, false, 1.0f, priority);}
		
		if (healClip && !healSrc){ 
			healSrc = AddAudio(healClip, false, false, 1.0f, priority);}
		if (hurtClip && !hurtSrc){ 
			hurtSrc = AddAudio(hurtClip, false, false, 1.0f, priority);}
		
		if (zapClip && !zapSrc){
			zapSrc = AddAudio(zapClip, false, false, 1.0f, priority);}

	}
	
	/// <summary>
	/// The roll is taken even when spawnSrc is missing; without a source Play is never reached and
	/// nothing is heard.
	/// </summary>
	public virtual void PlaySpawn (){
		float rng = gMath.Percentile();
		if (spawnSrc && rng <= spawnOdds) { Play (spawnSrc); }
	}
	
	public virtual void PlayDeath() {
		float rng = gMath.Percentile();
		if (deathSrc && rng <= deathOdds) { Play (deathSrc); }
	}
	
	/// <summary>
	/// With the default odds of 1, the roll must come out at or below 1 for the idle sound to play.
	/// </summary>
	public virtual void PlayIdle(){
		float rng = gMath.Percentile();
		if (idleSrc && rng <= idleOdds) { Play(idleSrc); }
	}
	
	public virtual void PlayActive(){
		float rng = gMath.Percentile();
		if (activeSrc && rng <= activeOdds) { Play (activeSrc); }
	}
	
	public virtual void PlayTargetFound(){
		float rng = gMath.Percentile();
		if (targetFoundSrc && rng <= targetFoundOdds) { Play (targetFoundSrc); }
	}
	
	public virtual void PlayTargetLost() {
		float rng = gMath.Percentile();
		if (targetLostSrc && rng <= targetLostOdds) { Play (targetLostSrc); }
	}
	
	public virtual void PlayAttack1() {
		float rng = gMath.Percentile();
		if (attack1Src && rng <= attack1Odds) { Play (attack1Src); }
	}
	
	public virtual void PlayAttack2(){
		float rng = gMath.Percentile();
		if (attack2Src && rng <= attack2Odds) { Play (attack2Src); }
	}
	
	public virtual void PlayAttack3(){
		float rng = gMath.Percentile();
		if (attack3Src && rng <= attack3Odds) { Play (attack3Src); }
	}
	
	public virtual void PlayAttack4(){
		float rng = gMath.Percentile();
		if (attack4Src && rng <= attack4Odds) { Play (attack4Src); }
	}
	
	public virtual void PlayFootstep(){
		float rng = gMath.Percentile();
		if (footstepSrc && rng <= footstepOdds) { Play (footstepSrc); }
	}

	public virtual void PlayHurt(){
		float rng = gMath.Percentile();
		if (hurtSrc && rng <= hurtOdds) { Play (hurtSrc); }
	}
	
	public virtual void PlayHeal(){
		float rng = gMath.Percentile();
		if (healSrc && rng <= healOdds) { Play (healSrc); }
	}

	/// <summary>
	/// Same pattern as the other events: zapSrc must exist and the roll must not exceed zapOdds.
	/// </summary>
	public virtual void PlayZap() {
		float rng = gMath.Percentile();
		if (zapSrc && rng <= zapOdds) { Play (zapSrc); }
	}
}
