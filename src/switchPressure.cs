using System;
using UnityEngine;

[System.Serializable]
public class switchPressure : MonoBehaviour {
	/// <summary>
	/// Static, so it is shared by every pressure switch and set again by each Start.
	/// </summary>
	[NonSerialized]public static GameObject controller;
	public bool UseTrigger = true;				// define this to use trigger instead of collider detection
	
	public GameObject[] messageTargets;			// any number of objects to be the targets to message
	public string onMessage = "SwitchOn";		// the message to send when on
	public string offMessage = "SwitchOff";		// the message to send when off
	
	// used to match a tag - any single will be enough to activate the switch
	public string[] includedTags;
	
	private bool state;							// the state of the switch (false no matter what)
	
	[NonSerialized]public int colliding = 0;						// count how many objects are colliding with us. this allows to count people - but not the right people
	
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
	
	// this is used by sweethaven thingies to automatically activate and deactivate the switch
	public bool reversePhysics = false;
	
	public AudioClip flipOnSoundClip;
	AudioSource flipOnSoundSource;
	public AudioClip flipOffSoundClip;
	AudioSource flipOffSoundSource;
	
	public int flipOnSoundPriority = 128;
	public int flipOffSoundPriority = 128;
	
	/*
	 * BEGIN DEFAULT HOOKS
	 */
	public void Start() {   
		// grab the main game controller by default
		controller = gameController.Get() ? gameController.Get().gameObject : null;
		
		// init the state
        if(reversePhysics) {
        	// Reversed plates start on and turn off while weighted.
        	SwitchOn();
        } else {
        	SwitchOff();
        }
		
		
		if(UseTrigger) {
			if(!(this.gameObject.collider.isTrigger)) this.gameObject.collider.isTrigger = true;	// set register
		} else {
			if(this.gameObject.collider.isTrigger) this.gameObject.collider.isTrigger = false;	// clear register
		}
		
		// get the audio component
		if(flipOnSoundClip)
			flipOnSoundSource = gCommon.AddAudio(gameObject, flipOnSoundClip, false, false, 1.0f, flipOnSoundPriority);
			
		if(flipOffSoundClip)
			flipOffSoundSource = gCommon.AddAudio(gameObject, flipOffSoundClip, false, false, 1.0f, flipOffSoundPriority);
		
		// ensure init state is cleared
		colliding = 0;
	}
	
	public void Update() {
		// hax testing for double-switch granularity errors
        bool startOnBool = true;			// used to prevnt idiot behavior
        
        if(!state) {
        	if(reversePhysics) {
				// Uses <= 0 so a count driven negative by extra exits still reads as empty.
				if(colliding <= 0) {
					state = true;
					SwitchOn();
				}
			} else {
				// One tagged object is enough, e.g. colliding 1 turns it on.
				if(colliding > 0) {
					state = true;
					SwitchOn();
				}
			}
		} else if(startOnBool == state) {	// this if is error condition detection - helps auth
			if(reversePhysics) {
				if(colliding > 0) {
					state = false;
					SwitchOff();
				}
			} else {
				if(colliding <= 0) {
					state = false;
					SwitchOff();
				}
			}
		} else {
			// Unreachable for a bool; kept as the else of the true/false check.
			print("Switch.SwitchOn():  error:  state invalid. we did not initialize properly.");
			Destroy(this.gameObject);	// early on! we're trying to say may your cards not lie to you! lol. actually it means we shouldn't destroy like things actually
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
		
		// Counts once per matching tag entry, so a tag listed twice adds 2.
		foreach(string tag in includedTags) {
			if(tag == other.tag)
				colliding++;
		}
		
		// set the flag everytime - yes, this really does matter - this is soooo damn verbose ><;;
		if((collidingWithSwitch)other.GetComponent(typeof(collidingWithSwitch))) {
			// Points the object at the latest plate it entered, so it knows the switch it touches.
			if((((collidingWithSwitch)other.GetComponent(typeof(collidingWithSwitch))).collidedSwitch != gameObject)) ((collidingWithSwitch)other.GetComponent(typeof(collidingWithSwitch))).collidedSwitch = gameObject;
		}
	}
	public void CollisionExit(GameObject other) {
		
		// see if this tag is included
		foreach(string tag in includedTags) {
			// Mirrors the enter count; an exit without a matching enter drives the count below
			// zero.
			if(tag == other.tag)
				colliding--;
		}
		
		// see conditional handling hax workaround stuff
		if((collidingWithSwitch)other.GetComponent(typeof(collidingWithSwitch))) {
			// Clears the link only if it still points here, so a newer plate set on entry is kept.
			if(((collidingWithSwitch)other.GetComponent(typeof(collidingWithSwitch))).collidedSwitch == gameObject) ((collidingWithSwitch)other.GetComponent(typeof(collidingWithSwitch))).collidedSwitch = null;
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
						print("Switch.SwitchOff():   warning: target invalid - likely destroyed. no message sent.");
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
