/*
 * Lets a rigidbody climb while the static hitLadder flag is set. Update copies hitLadder into hj.
 * LateUpdate reads the vertical axis and shows hj on an optional debug label. FixedUpdate uses
 * both values: on the ladder it turns gravity off and either climbs or holds position, and off the
 * ladder it turns gravity back on.
 */
using UnityEngine;

[System.Serializable]
public class onLadder : MonoBehaviour{
	public float climbForce = 10f;
	public string InputAxis = "Vertical";
	public string OtherInputAxis = "Horizontal";

	[System.NonSerialized]
	public static bool hitLadder
	;

	public bool hj;
	private float input;

	public string debugHitLadderGUIName = "OnLadder_Value";
	private UILabel debugHitLadderGUI;
	public bool debugBehavior;

	// Use this for initialization
	public void Start(){
		// Start clears the shared flag, so ladder contact has to be set again after this object
		// starts.
		hitLadder = false;
		hj = false;
		input = 0;

		if (GameObject.Find (debugHitLadderGUIName))
			debugHitLadderGUI = (UILabel)GameObject.Find (debugHitLadderGUIName).GetComponent(typeof(UILabel));
		else
			print ("debugHitLadderGUI not found");
	}
	
	// Update is called once per frame
	public void Update () {
		hj = hitLadder;
	}

	public void LateUpdate() {
		input = Input.GetAxis (InputAxis);

		if (debugHitLadderGUI) {
			if (hj)
				sGUI.setGUIText( debugHitLadderGUI, "true");
			else
				sGUI.setGUIText( debugHitLadderGUI, "false");
		}
	}

	public void FixedUpdate(){
		if (hj)
		{
			if( gameObject.rigidbody.useGravity )
			{
				if( debugBehavior )	print( "onLadder.FixedUpdate(): Disabled Gravity" );
				gameObject.rigidbody.useGravity = false;
			}

			if (input < 0)
				climbLadder (-climbForce);
			else if (input > 0)
				climbLadder (climbForce);
			else
			{
				// With no vertical input the body hangs in place. Vertical speed is zeroed unless
				// Jump is held, and horizontal speed is zeroed only when the other axis reads
				// exactly 0.
				if( !Input.GetButton("Jump") ) gameObject.rigidbody.velocity = new Vector3( gameObject.rigidbody.velocity.x, 0, gameObject.rigidbody.velocity.z );

				if( 0 == Input.GetAxis(OtherInputAxis) ) gameObject.rigidbody.velocity = new Vector3( 0, gameObject.rigidbody.velocity.y, gameObject.rigidbody.velocity.z );
			}
		}
		else if( !gameObject.rigidbody.useGravity )
		{
			if( debugBehavior ) print( "onLadder.FixedUpdate(): Enabled Gravity" );
			gameObject.rigidbody.useGravity = true;
		}
	}

	public void climbLadder(float distance){
		if(debugBehavior) print ("onLadder.climbLadder( " + distance + " )");
		if(distance > 0){
			// Only the sign of distance matters here. The climb is a fixed translation of 5 units
			// per second, plus a small upward velocity push while Jump is held.
			transform.Translate(new Vector3(0f,5f,0f) * Time.deltaTime);
			if(Input.GetButton("Jump")){
				gameObject.rigidbody.velocity = new Vector3( gameObject.rigidbody.velocity.x, gameObject.rigidbody.velocity.y + 4f * Time.deltaTime, gameObject.rigidbody.velocity.z );
			}			
		}
		else if(distance < 0){
			onGround ground = (onGround)gameObject.GetComponent(typeof(onGround));
			// Moving down is skipped when the onGround component's hi is true.
			if( !ground.hi )
				transform.Translate(new Vector3(0f,-5f,0f) * Time.deltaTime);
		}
	}
}
