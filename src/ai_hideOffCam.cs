using UnityEngine;
using System;

[System.Serializable]
public class ai_hideOffCam : MonoBehaviour{

	// survdestroy vars //
	public string ScreenBottomName = "ScreenBottom";
	private GameObject ScreenBottom;
	public string ScreenLeftName = "ScreenLeft";
	private GameObject ScreenLeft;
	public string ScreenRightName = "ScreenRight";
	private GameObject ScreenRight;
	public string ScreenTopName = "ScreenTop";
	private GameObject ScreenTop;
	// ///////////////// //
	
	public AItypes type = AItypes.none; // survDestroy = true == kill, survDestroy = false == hide
	
	// hide facility
	[System.NonSerialized] //hide from Inspector
	static public bool hidden; //ai_killOffCam.hidden is true if the current ai is hidden
	public GameObject controller;
	private AItypes defType = AItypes.hide;
	
	//hide array gathering variables
	public float verticalSpatialMargin;
	public float horizontalSpatialMargin;
	
	[System.NonSerialized] //hide from Inspector
	static public float vSpatialMargin;
	[System.NonSerialized] //hide from Inspector
	static public float hSpatialMargin;
	
	//for added object
	public int index = -1;
	
	//hide manager vars that are added to object
	public bool init = true;
	public float vBorders; //spatial border horizontal
	public float hBorders; //spatial border vertical
	
	public virtual void Awake(){
		index = -1; //resets index
		vSpatialMargin = verticalSpatialMargin;
		hSpatialMargin = horizontalSpatialMargin;
		ScreenBottom = GameObject.Find(ScreenBottomName);
		ScreenLeft = GameObject.Find(ScreenLeftName);
		ScreenRight = GameObject.Find(ScreenRightName);
		ScreenTop = GameObject.Find(ScreenTopName);
		controller = GameObject.FindGameObjectWithTag("GameController");
		
		if(type == AItypes.none) {
			type = defType;
		}
	}
	
	public virtual void Update() {
		// check survival vars
		CheckOnscreen();
	}
	
	public virtual void Start() {
	}
	
	public virtual void CheckOnscreen() {
		// Compared to true: onscreen objects unhide, offscreen ones hide only while the shared act
		// flag is on.
		bool tst = true;
		if(tst == IsOnscreen()) {
			Unhide();
		}
		else if(!IsOnscreen() && ((tst == ai_controller.act))) {
			Hide();
		}
	}
	
	/// <summary>
	/// hidden is static and shared, so once any object hides no other hides or is destroyed until
	/// something onscreen calls Unhide.
	/// </summary>
	public virtual void Hide() {
		if((!hidden)){
			if(type == AItypes.kill) { // only 1 object will be hidden at any time
				Destroy(gameObject);
			}
			else if(type == AItypes.hide) {
				// The object is registered with the GameController's UnhideObjects each time it
				// hides, with the margins at that moment.
				if(init) {
					vBorders = verticalSpatialMargin;
					hBorders = horizontalSpatialMargin;
					((UnhideObjects)controller.GetComponent(typeof(UnhideObjects))).addObject(gameObject, vBorders, hBorders);
				}
				
				hidden = true;
				// an AI is hidden by its controller, so that its loop restarts when it is shown again
				if(GetComponent(typeof(ai_controller))) ((ai_controller)GetComponent(typeof(ai_controller))).HideAI();
				else gameObject.SetActive(false);
			}
		}
	}
	
	public virtual void Unhide() {
		if(hidden){
			hidden = false;
		}
	}
	
	/// <summary>
	/// Out of bounds means beyond a screen edge object by more than its margin, e.g. bottom at y=0
	/// with margin 2 hides below y=-2; a missing edge object never hides on that side.
	/// </summary>
	public virtual bool IsOnscreen() {
		bool isvisible = false;
		
		if(ScreenBottom) {
			if(gameObject.transform.position.y < ScreenBottom.transform.position.y - verticalSpatialMargin) {
				return(false);
			}
		}
		if(ScreenLeft) {
			if(gameObject.transform.position.x < ScreenLeft.transform.position.x - horizontalSpatialMargin) {
				return(false);
			}
		}
		if(ScreenRight) {
			if(gameObject.transform.position.x > ScreenRight.transform.position.x + horizontalSpatialMargin) {
				return(false);
			}
		}
		if(ScreenTop) {
			if(gameObject.transform.position.y > ScreenTop.transform.position.y + verticalSpatialMargin) {
				return(false);
			}
		}
		
		isvisible = true;
		return isvisible;
	}
}
