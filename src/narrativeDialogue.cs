/*
	This script is used for controlling the narrative sequence scenes
*/
using UnityEngine;
using System.Collections;

[System.Serializable]
public class narrativeDialogue : MonoBehaviour {
	private GameObject narrativePanel;
	private AudioSource narrativeAudio;
	private UILabel narrativeLabel;
	
	private bool activeDlg;
	public string[] script;
	public AudioClip[] scriptAudio;
	private int count;
	
	private bool init = true;
	private float timeSince = 0f;
	public float timeDelay = 2f;

	public bool delayedStartComplete = false;
	public bool showNarrativePanel = true;
	public bool pauseBeforeDialog = false;
	public float pauseDuration;
	
	public string pauseKey = "Pause";
	public string pauseJoyKey = "Joy Pause";
	
	private bool started = false;
	
	public virtual void DelayedStart () {
		if(gameController.Get()) {
			narrativeLabel = gameController.Get().narrativeLabel;
			narrativePanel = gameController.Get().narrativePanel;
			narrativeAudio = gameController.Get().narrativeAudio;
		}
	}
	
	/// <summary>
	/// Destroying the trigger, whether by skip or by finishing, always closes the panel and clears
	/// the audio and the dialoging flag.
	/// </summary>
	public virtual void OnDestroy()
	{
		//Close narration if panel open
		CloseNarration();
	}
	public virtual void Update () {
		// Runs on the first Update rather than in Start, so gameController has set up its
		// narrative references by then.
		if(!delayedStartComplete) {
			DelayedStart();//do what start normally does
			delayedStartComplete = true;//prevent executing more than once
		}
		
		//while the dialog is active
		if(activeDlg) {
		
			//pause key skips the narration
			if(gameController.Get().dialoging && (cInput.GetButtonUp(pauseKey) || cInput.GetButtonUp(pauseJoyKey)))
			{
				gameController.Get().Resume();
				((NewPlayerSounds)gameController.player.GetComponent(typeof(NewPlayerSounds))).PlayCancelNarrator();
				
				DestroyTrigger ();
				return;
			}
			
			//check if all slides are done
			if(count >= script.Length && count >= scriptAudio.Length) {
				DestroyTrigger();
			}
			else //load and display next slide
			{
				timeSince += Time.deltaTime;
				// Called every frame, but it only restarts audio or the text when the slide changes.
				GetNextLine();
				if(count < scriptAudio.Length && scriptAudio[count]) {
					//if big enough clip, wait till finish
					if(narrativeAudio.clip.length >= timeDelay) 
					{
						if(!narrativeAudio.isPlaying)
						{
							count++;
			
							timeSince = 0;
						}
					}
					else {//not big enough clip, wait static timer
						if(timeSince >= timeDelay) {
							timeSince = 0;
							count++;
						}
					}
				}
				else {
					if(timeSince >= timeDelay) {
						timeSince = 0;
						count++;
					}
				}
			}
		}
	}
	
	public virtual void OnTriggerEnter(Collider other) {
		//Start Narration if collision w/ player
		//make sure no cameras execute this function too
		
		if(!started)
		if(other.gameObject.GetComponent(typeof(PlayerCollision)) || other.gameObject.GetComponent(typeof(lifePartnerAnim)))
		{
			StartCoroutine(StartNarration());
		}
	}
	public virtual IEnumerator StartNarration() {
		if(init) {
			// activeDlg and the panel are only set after the optional pause, so nothing shows
			// during it.
			if (pauseBeforeDialog)
				yield return new WaitForSeconds(pauseDuration);
			
			//Reset narration
			if(count != 0)
				count = 0;
			
			//Set flags to start as active
			if(!activeDlg)
				activeDlg = true;
			
			if(init)
				init = false;
			
			if(showNarrativePanel)
				if(narrativePanel)
					if(!narrativePanel.activeSelf) {
						narrativePanel.SetActive(true);
					}
			
			if(narrativeAudio)
				if(narrativeAudio.isPlaying) {
					narrativeAudio.Stop();
				}
			
			gameController.Get().dialoging = true;
			
			started = true;
		}
	}
	
	public virtual void CloseNarration() {
		//Reset narration
		if(count != 0)
			count = 0;
		
		//Set flags to inactive
		if(activeDlg)
			activeDlg = false;
		
		if(!init)
			init = true;
		
		if(showNarrativePanel)
			if(narrativePanel)
				if(narrativePanel.activeSelf) {
					narrativePanel.SetActive(false);
				}
		
		if(narrativeLabel)
			narrativeLabel.text = string.Empty;
		if(narrativeAudio)
		{
			if(narrativeAudio.isPlaying) {
				narrativeAudio.Stop();
			}
			
			if(narrativeAudio.clip)
				narrativeAudio.clip = null;
		}
		
		if(gameController.Get())
			gameController.Get().dialoging = false;
	}

	public virtual void DestroyTrigger() {
		Destroy(gameObject);
	}
	public virtual void GetNextLine() {
		//load audio
		if(count < scriptAudio.Length) {
			// A slide whose clip is already loaded is left playing, not replayed.
			if(narrativeAudio.clip != scriptAudio[count])
			{
				narrativeAudio.clip = scriptAudio[count];
				narrativeAudio.Play();
			}
		}
		
		//load visual
		if(showNarrativePanel) {
			if(count < script.Length && narrativeLabel.text != script[count]) {
				// An empty or null line hides the panel rather than showing blank text.
				if(script[count] != string.Empty && script[count] != null)
				{
					narrativeLabel.text = script[count];
					narrativePanel.SetActive(true);
				}
				else if(narrativePanel.activeSelf)
				{
					narrativePanel.SetActive(false);
				}
			}
		}
	}
}
