using UnityEngine;

[System.Serializable]
public class switchInteract : MonoBehaviour {
	public bool UseTrigger = true;				// define this to use trigger instead of collider detection
	
	public GameObject[] messageTargets;			// any number of objects to be the targets to message
	public string onMessage = "SwitchOn";		// the message to send when on
	public string offMessage = "SwitchOff";		// the message to send when off
	/// <summary>
	/// Starts false before Start and is then set from defaultState.
	/// </summary>
	private bool state;							// the state of the switch (false no matter what)
	/// <summary>
	/// Start applies this through SwitchOn or SwitchOff, which does send the messages to the
	/// targets.
	/// </summary>
	public bool defaultState = false;			// set on startup, not sent
	
	public bool useDebugColors = true;			// should this use the debug colors?
	public Color debugOffColor = Color.red;			// sets the color to when the switch is off, if drawing it. beware the art overrides this
	public Color debugOnColor = Color.green;		// sets the color to when the switch is on, if drawing it. beware the art overrides this
	
	public bool displayDebugText = true;
	public GameObject textParticlePrefab;		// store a text particle
	private GameObject textParticle;			// accessor for the text particle
	public Vector3 textOffset = new Vector3(0, 0, 0);		// base the relative to the textfield
	
	private GameObject sprite;
	public GameObject spriteOn;
	public GameObject spriteOff;
	
	public bool flipOnce = false; //allows you to make a switch flip just once
	public bool flipped = false; //checks if the switch has been flipped once or not 
	public PlayerCollision pc;
	public lifePartnerAnim lp;
		
	public AudioClip flipOnSoundClip;
	AudioSource flipOnSoundSource;
	public AudioClip flipOffSoundClip;
	AudioSource flipOffSoundSource;
	
	public int flipOffSoundPriority = 128;
	public int flipOnSoundPriority = 128;
	
	public gameController gc;
	
	/*
	 * BEGIN DEFAULT HOOKS
	 */
	public void Start() {   
		// init the state
        bool startOnBool = true;			// used to prevnt idiot behavior
        
		state = defaultState;
		
		// startOnBool is always true, so this just picks SwitchOn when state is true.
		if(!state)SwitchOff(); else if(startOnBool == state) SwitchOn();
		        		
        // gc is fetched after the initial SwitchOn/SwitchOff, which do not use it.
        gc = gameController.Get();
		
		if(UseTrigger) {
			// Collider type is set here from UseTrigger, so the scene setting is overridden either
			// way.
			if(!(this.gameObject.collider.isTrigger)) this.gameObject.collider.isTrigger = true;	// set register
		} else {
			if(this.gameObject.collider.isTrigger) this.gameObject.collider.isTrigger = false;	// clear register
		}
		
		// get the audio component
		if(flipOnSoundClip)
			flipOnSoundSource = gCommon.AddAudio(gameObject, flipOnSoundClip, false, false, 1.0f, flipOnSoundPriority);
			
		if(flipOffSoundClip)
			flipOffSoundSource = gCommon.AddAudio(gameObject, flipOffSoundClip, false, false, 1.0f, flipOffSoundPriority);
	}
	
	/// <summary>
	/// Acts only while a player or companion is in range, and only on button release, so a held
	/// button flips once.
	/// </summary>
	public void Update() {
		// default start state
        bool startOnBool = true;			// used to prevnt idiot behavior
		
		// state switch
		if((this.pc || this.lp) && (cInput.GetButtonUp("Interact")|| cInput.GetButtonUp("Joy Interact"))) {
			
			// Switch us
			if(!state) {
				// state changes even when a one-shot switch has already fired, so later presses
				// toggle state without sending.
				state = true;
				if(flipOnce) {
					//if 1-shot, flip only if not already flipped
					if(!flipped) {
						SwitchOn();
						flipped = true;
					}
				} else {
					SwitchOn();
				}
			} else if(startOnBool == state) {
				state = false;
				if(flipOnce) {
					//if 1-shot, flip only if not already flipped
					if(!flipped) {
						SwitchOff();
						flipped = true;
					}
				} else {
					SwitchOff();
				}
				
			} else {
				// Unreachable for a bool; kept as the else of the true/false check.
				print("Switch.SwitchOn():  error:  state invalid. we did not initialize properly.");
				Destroy(this.gameObject);	// early on! we're trying to say may your cards not lie to you! lol. actually it means we shouldn't destroy like things actually
			}
			
			
			// Stats count every press in range, including presses of a spent one-shot switch.
			if(this.pc){
				achievementSys.Get().stats.switchFlips +=1;
				if (achievementSys.Get().stats.switchFlips > achievementSys.Get().stats.MaxFlips){
					achievementSys.Get().stats.MaxFlips = achievementSys.Get().stats.switchFlips;
				}
			} else if (this.lp){
				achievementSys.Get().stats.lpFlips +=1;
				if (achievementSys.Get().stats.lpFlips > achievementSys.Get().stats.lpMaxFlips){
					achievementSys.Get().stats.lpMaxFlips = achievementSys.Get().stats.lpFlips;
					achievementSys.Get().stats.lpMaxFlipsName = gameController.scoutName;
					 
				}
			}
		}
	}
	/*
	 * END DEFAULT HOOOKS
	 */
	
	/*
	 * BEGIN COLLISION HOOKS
	 */

	// Used by coliders that are not a trigger
	public void OnCollisionEnter(Collision other) {
		if(!(UseTrigger)) OnCollision(other.gameObject);
	}
	public void OnCollisionExit(Collision other) {
		if(!(UseTrigger)) CollisionExit(other.gameObject);
	}
	
	// Used by triggers
	public void OnTriggerEnter(Collider other) {
		if(UseTrigger) OnCollision(other.gameObject);
	}
	public void OnTriggerExit(Collider other) {
		if(UseTrigger) CollisionExit(other.gameObject);
	}
	
	// helpers
	public void OnCollision(GameObject other) {
		// A player takes priority; a companion entering at the same time is checked only if this
		// is not a player.
		if((PlayerCollision)other.GetComponent(typeof(PlayerCollision))) {
			this.pc = (PlayerCollision)other.GetComponent(typeof(PlayerCollision));
			if(flipOnce) {
				//if 1-shot, enable only if not already flipped
				if(!flipped && !gc.circle.activeSelf){
					// gc.circle is one shared indicator, so leaving any switch hides it for all.
					gc.circle.SetActive(true);
			     }
			} else {
				//otherwise, always enable if player is near
				if(!gc.circle.activeSelf){
					gc.circle.SetActive(true);
				}
			}
		} else if((lifePartnerAnim)other.GetComponent(typeof(lifePartnerAnim))) {
			this.lp = (lifePartnerAnim)other.GetComponent(typeof(lifePartnerAnim));
			if(flipOnce) {
				//if 1-shot, enable only if not already flipped
				if(!flipped){
					lp.ShowInteractionIndicator();
				}
			} else {
				//otherwise, always enable if player is near
				lp.ShowInteractionIndicator();
			}
		}
	}
	public void CollisionExit(GameObject other) {
		if((PlayerCollision)other.GetComponent(typeof(PlayerCollision))) {
			// Clears pc so Update stops accepting input once the player leaves.
			if(this.pc)this.pc = null;
			if(gc.circle.activeSelf){
				gc.circle.SetActive(false);
			}
		} else if((lifePartnerAnim)other.GetComponent(typeof(lifePartnerAnim))) {
			if(this.lp){
				// Hide before clearing lp, since the call needs the reference.
				lp.HideInteractionIndicator();
				this.lp = null;
			}
		}
	}

	/*
	 * END COLLISION HOOKS
	 */
	
	// turn on this switch
	public void SwitchOn() {
		// change the sprite
        spriteOn.SetActive(true);
        spriteOff.SetActive(false);
        sprite = spriteOn;

		// sfx
		if(flipOnSoundSource)
			flipOnSoundSource.Play();

		// debug colors
		if(useDebugColors) ((tk2dSprite)sprite.GetComponent(typeof(tk2dSprite))).color = debugOnColor;
            
		if(displayDebugText) drawText("on");

		// send the information
		if(messageTargets.Length == 0) {
			print("Switch.SwitchOn():   warning: no targets. no message sent.");
		} else {
			if(ValidateMessage(onMessage)) {
				foreach(GameObject g in messageTargets) {
					if(!(g)) {
						print("Switch.SwitchOn():   warning: target invalid - likely destroyed. no message sent.");
					} else {
						// SendMessage needs a receiver method on the target, e.g. Door.SwitchOn,
						// whose IEnumerator the engine starts as a coroutine.
						g.SendMessage(onMessage);
					}
				}
			} else {
				print("Switch.SwitchOn():  onMessage invalid. no message sent.");
			}
		}
	}
	
	// turn off this switch
	public void SwitchOff() {
		// change the sprite
        spriteOn.SetActive(false);
        // Both sprites must be assigned; Start calls this before any null guard.
        spriteOff.SetActive(true);
        sprite = spriteOff;
            
		// sfx
		if(flipOffSoundSource)
			flipOffSoundSource.Play();

		// debug colors
		if(useDebugColors) ((tk2dSprite)sprite.GetComponent(typeof(tk2dSprite))).color = debugOffColor;
            
		if(displayDebugText) drawText("off");

		// send the information
		if(messageTargets.Length == 0) {
			print("Switch.SwitchOff():   warning: no targets. no message sent.");
		} else {
			if(ValidateMessage(offMessage)) {
				foreach(GameObject g in messageTargets) {
					if(!(g)) {
						// Destroyed targets are skipped silently here, unlike SwitchOn.
						continue;
					} else {
						g.SendMessage(offMessage);
					}
				}				
			} else {
				print("Switch.SwitchOff():   warning: offMessage invalid. no message sent.");
			}
		}
	}
	
	// ensure a string is valid
	public bool ValidateMessage(string msg) {
		// Null or empty names are refused since SendMessage needs a method name.
		return !(string.Empty == msg || null == msg);
	}

	// display something
	public void drawText(string t) {
        if(!textParticlePrefab) {
            print("Switch.drawText():   warning: textParticlePrefab invalid. no text particle generated.");
        } else {
            // Only one text particle lives per switch; the previous one is destroyed first.
            if(textParticle) Destroy(textParticle);
        
            Vector3 textPos = textOffset + gameObject.transform.position;
            
            textParticle = (GameObject) Instantiate(textParticlePrefab, textPos, Quaternion.identity);
            
            (textParticle.GetComponent(typeof(tk2dTextMesh))as tk2dTextMesh).text = t;
            (textParticle.GetComponent(typeof(tk2dTextMesh))as tk2dTextMesh).Commit();
        }
	}
}
