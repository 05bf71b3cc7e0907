/*
 * Hides or removes an object that leaves the area bounded by four scene markers. Awake looks the
 * markers up by name, finds the GameController-tagged object, and turns type none into hide.
 * FixedUpdate then calls CheckOnscreen each physics step, which tests IsOnscreen and calls Hide or
 * Unhide. The hidden flag stops Hide from repeating and lets Unhide act only once after a hide.
 */
using UnityEngine;

[System.Serializable]
public class hideOffCamera : MonoBehaviour {
	
	
	public bool debugBehavior= false;
	private GameObject controller;
	
	
	public string ScreenBottomName = "ScreenBottom";
	public bool useBottom = true;
	private GameObject ScreenBottom;
	
	public string ScreenLeftName = "ScreenLeft";
	public bool useLeft = true;
	private GameObject ScreenLeft;
	
	public string ScreenRightName = "ScreenRight";
	public bool useRight = true;
	private GameObject ScreenRight;
	
	public string ScreenTopName= "ScreenTop";
	public bool useTop = true;
	private GameObject ScreenTop;
	

	/// <summary>
	/// ignore turns off all checks, kill destroys or kills the object when it leaves, and hide
	/// deactivates it.
	/// </summary>
	public hideTypes type = hideTypes.none;
	private hideTypes defType = hideTypes.hide;
	[System.NonSerialized]
	public bool hidden = false;
	/// <summary>
	/// Margins widen the allowed area beyond each marker: with ScreenBottom at y = -5 and a
	/// vertical margin of 1, the object counts as off the bottom only below y = -6.
	/// </summary>
	public  float verticalSpatialMargin = 0.0f;
	public  float horizontalSpatialMargin = 0.0f;
	
	
	public virtual void  Awake (){
		if(debugBehavior)
			Debug.Log(gameObject.name + ".hideOffCamera.Awake(): Constructing");
		ScreenBottom = GameObject.Find(ScreenBottomName);
		ScreenLeft = GameObject.Find(ScreenLeftName);
		ScreenRight = GameObject.Find(ScreenRightName);
		ScreenTop = GameObject.Find(ScreenTopName);
		
		controller = GameObject.FindGameObjectWithTag ("GameController");

		if (type == hideTypes.none) type = defType;

	}
	
	
	

	public virtual void  FixedUpdate (){
		CheckOnscreen ();
	}
	

	public virtual void CheckOnscreen(){
		if(type!= hideTypes.ignore){
			if (!IsOnscreen()) 		Hide ();
			else					Unhide();
		}
	}
	

	public virtual void Hide(){
		if (!hidden){
			if(type==hideTypes.kill){
				if(debugBehavior)
					Debug.LogWarning(gameObject.name + ".hideOffCamera.Hide(): type is kill.");
				// Objects with an ai_controller go through KillAI instead of being destroyed
				// directly.
				if(gameObject.GetComponent(typeof(ai_controller))) ((ai_controller)gameObject.GetComponent(typeof(ai_controller))).KillAI(damType.none,null);
				else															Destroy(gameObject);
					
			}else if(type==hideTypes.hide){
				if(debugBehavior){Debug.LogWarning(gameObject.name + ".hideOffCamera.Hide(): type is hide.");}
				hidden = true;
				
				// The object is registered with the controller's UnhideObjects component, together
				// with its margins, before it is deactivated.
				if(controller){
					if(controller.GetComponent(typeof(UnhideObjects))){
						((UnhideObjects)controller.GetComponent(typeof(UnhideObjects))).addObject(gameObject,verticalSpatialMargin,horizontalSpatialMargin);
					}
				}
				// Once the object is inactive, Unity no longer calls its FixedUpdate, so this
				// component cannot unhide it by itself.
				if(gameObject.GetComponent(typeof(ai_controller)))
					((ai_controller)gameObject.GetComponent(typeof(ai_controller))).HideAI();
				else
					gameObject.SetActive (false );
			}
		}
	}
	
	
	/// <summary>
	/// Only clears the flag and logs; it does not reactivate anything.
	/// </summary>
	public virtual void Unhide(){
		if (hidden){
			if(debugBehavior){Debug.LogWarning(gameObject.name + ".hideOffCamera.Unhide(): ?");}
			hidden = false;
			if(type==hideTypes.kill){
				if(debugBehavior){Debug.LogWarning(gameObject.name + ".hideOffCamera.CheckOnscreen(): error: can't unhide a destroyed object.");}
				
			}else if(type==hideTypes.hide){
				if(debugBehavior){Debug.LogWarning(gameObject.name + ".hideOffCamera.CheckOnscreen(): object is now unhidden.");}
			}
			
		}			
	}
	

	/// <summary>
	/// Each side is tested only when its use flag is set and its marker was found in Awake, so a
	/// missing marker never reports the object as off that side. The first failing side returns
	/// false.
	/// </summary>
	public virtual bool IsOnscreen(){
		if (useBottom && ScreenBottom && !(gameObject.transform.position.y >= ScreenBottom.transform.position.y - verticalSpatialMargin) ){
			if(debugBehavior){Debug.Log(gameObject.name + ".hideOffCamera.IsOnscreen(): object is off bottom of screen");}
			return false;
		}
		
		if (useLeft && ScreenLeft && !(gameObject.transform.position.x >= ScreenLeft.transform.position.x - horizontalSpatialMargin) ){
			if(debugBehavior){Debug.Log(gameObject.name + ".hideOffCamera.IsOnscreen(): object is off left of screen");}
			return false;
		}
		
		if (useRight && ScreenRight && !(gameObject.transform.position.x <= ScreenRight.transform.position.x + horizontalSpatialMargin) ){
			if(debugBehavior){Debug.Log(gameObject.name + ".hideOffCamera.IsOnscreen(): object is off right of screen");}
			return false;
		}
		
		if (useTop && ScreenTop && !(gameObject.transform.position.y <= ScreenTop.transform.position.y + verticalSpatialMargin) ){
			if(debugBehavior){Debug.Log(gameObject.name + ".hideOffCamera.IsOnscreen(): object is off top of screen");}
			return false;
		}
		
		return true;
	}
}
