/*
 * Moves the camera to follow a target. While the static scoutCam flag is set and scoutTarget
 * exists, it glides toward the scout target instead. Start snaps the camera onto the target and
 * reads vertical limits from the game controller's corner targets. In follow mode, horizontal
 * moves can ratchet forward only, and vertical moves use SmoothDamp once the target leaves a dead
 * band.
 */
using UnityEngine;

[System.Serializable]
public class smbCamera : MonoBehaviour
{
	public GameObject target;
	public float yOffset=2;								// Vertical Offset between target and camera.
	public float thresholdY=2;							// Vertical distance between target and camera before the camera moves vertically.
	public float thresholdX=2;							// Horizontal distance between target and camera before the camera moves horizontally.
	/// <summary>
	/// moveX is decided at the end of each horizontal step, so it gates the move on the following
	/// frame.
	/// </summary>
	public bool moveY,moveX;
	/// <summary>
	/// Only vel.x is used, as the shared SmoothDamp velocity for vertical movement.
	/// </summary>
	public Vector2 vel;
	public float maxY, minY;
	/// <summary>
	/// Static, so setting it affects every smbCamera; Update clears it when scoutTarget is null.
	/// </summary>
	[System.NonSerialized]
	public static bool scoutCam=false;
	public Vector3 dir=new Vector3(0,0,0);
	[System.NonSerialized]
	public static GameObject scoutTarget;
	public GameObject currTarget;
	public GameObject prevTarget;
	public bool ratchetCam=true;
	public float scoutDist;
	public float scoutCamMult;
	public GameObject colliderLeft;
	public bool scoutCam1=false;
	public float dist1;
	public MonoBehaviour script;
	public void Start ()
	{
		colliderLeft=GameObject.FindGameObjectWithTag("LeftCollider");
		if (gameController.Get()) {
			// maxY is the top corner's height; minY sits 5 units above the bottom corner.
			maxY = gameController.Get().TopLeftTarget.transform.position.y;
			minY = gameController.Get().BottomRightTarget.transform.position.y + 5;
		}
		if(target!=null)
		{
			Vector3 yPosition=transform.position;
			yPosition.y=target.transform.position.y+yOffset;
			transform.position=yPosition;
			// With ratchetCam, the initial horizontal snap happens only when the target is to the
			// right, so the camera never starts left of where it was placed.
			if(ratchetCam)
			{	if(target.transform.position.x>transform.position.x)
				{
					Vector3 xPosition=transform.position;
					xPosition.x=target.transform.position.x;
					transform.position=xPosition;
				}
			}
			else
			{
				Vector3 xPosition=transform.position;
				xPosition.x=target.transform.position.x;
				transform.position=xPosition;
			}
		}
	}

	public void Update ()
	{
		if(scoutCam==false)
		{
			scoutCam1=false;
			if(target!=null)
			{
				float lerp;
				/* Horizontal Movement */
				if(target.transform.position.x!=transform.position.x)
				{
					//Ratchet stuff
					if(moveX)
					if(ratchetCam)
					{	if(target.transform.position.x>transform.position.x)
						{
							Vector3 position=transform.position;
							position.x=target.transform.position.x;
							transform.position=position;
						}
					}
					else
					{
						Vector3 position=transform.position;
						position.x=target.transform.position.x;
						transform.position=position;
					}

					// While colliderLeft is inactive, the camera closes 2% of the horizontal gap
					// per frame; e.g. from x 0 toward a target at 50, it moves to 1.
					if(!colliderLeft.activeSelf)
					{
						Vector3 position=transform.position;
						position.x=Mathf.Lerp(transform.position.x,target.transform.position.x,.02f);
						transform.position=position;
					}

					//Ratchet stuff
					if(!colliderLeft.activeSelf)
					if(distPlayer()<1)
					colliderLeft.SetActive(true);

					// Measured after moving: a target more than thresholdX behind the camera stops
					// horizontal following on the next frame.
					if(target.transform.position.x<camera.transform.position.x-thresholdX)
						moveX=false;
					else moveX=true;
				}
				/* Vertical Movement */
				if(target.transform.position.y!=transform.position.y)
				{
					if(target.transform.position.y>camera.transform.position.y+thresholdY || target.transform.position.y<camera.transform.position.y-thresholdY)
						moveY=true;
					else moveY=false;
					// The else branches bind to the inner if, so all three SmoothDamp cases run
					// only while moveY is set; the camera is held to maxY at the top and to
					// minY+yOffset at the bottom.
					if(moveY)
					if(target.transform.position.y+yOffset>=maxY)
					{	Vector3 position=transform.position;
						position.y=Mathf.SmoothDamp(transform.position.y,maxY,ref vel.x,1);
						transform.position=position;
					}
					else if(target.transform.position.y+yOffset<=minY+yOffset)
					{	Vector3 position=transform.position;
						position.y=Mathf.SmoothDamp(transform.position.y,minY+yOffset,ref vel.x,1);
						transform.position=position;
					}
					else
					{
						float dist=gMath.GetOptAbs(target.transform.position.y+yOffset)-gMath.GetOptAbs(transform.position.y);
						Vector3 position=transform.position;
						position.y=Mathf.SmoothDamp(transform.position.y,target.transform.position.y+yOffset,ref vel.x,.5f);
						transform.position=position;
					}
				}
			}
		}
		//Only triggered if scoutCam = true
		else if(scoutTarget!=null)
		{
			// This class never sets ratchetCam back to true, so after scouting, following is no
			// longer forward-only.
			ratchetCam=false;
			scoutCam1=true;
			scoutCamera(scoutTarget);
		}
		else scoutCam=false;
	}

	public virtual void scoutCamera(GameObject newTarget)
	{
		if(currTarget!=newTarget)
			{
				if(prevTarget != currTarget)
			    	prevTarget = currTarget;
			
				currTarget = newTarget;
			}

		/* Set the camera's lerp factor depending on the distance between the camera and the target
		   So that the movement to the new target isn't jarring or slow, but smooth. 
		 */
		if( currTarget != null )
		{
			scoutDist = gMath.Distance( transform.position, currTarget.transform.position);
			
			// Farther targets get a larger lerp factor; e.g. a target 100 units away falls in the
			// under-180 band, giving 0.09, so 9% of the gap closes each frame.
			if(scoutDist <0)
				scoutCamMult=0;
			else if(scoutDist <45)
				scoutCamMult=.02f;
			else if(scoutDist <90)
				scoutCamMult=.04f;
			else if(scoutDist <180)
				scoutCamMult=.09f;
			else if(scoutDist <360)
				scoutCamMult=.12f;
			else scoutCamMult=.25f;
			//Ratchet stuff
			if(ratchetCam)
			{	if(currTarget.transform.position.x>transform.position.x)
				{
					Vector3 position=transform.position;
					position.x=Mathf.Lerp(transform.position.x,currTarget.transform.position.x,scoutCamMult);
					transform.position=position;
				}
			}
			else
			{
				Vector3 position=transform.position;
				position.x=Mathf.Lerp(transform.position.x,currTarget.transform.position.x,scoutCamMult);
				transform.position=position;
			}

			//Do not move below height of the bottomsection or else get strange problem
			if(currTarget.transform.position.y-20 > gameController.Get().BottomRightTarget.transform.position.y)
			{
				Vector3 position=transform.position;
				position.y=Mathf.Lerp(transform.position.y,currTarget.transform.position.y,scoutCamMult);
				transform.position=position;
			}
		}
	}

	public virtual float distPlayer ()
	{
		float dist = gMath.Distance(transform.position,target.transform.position);
		// Logs the distance, formatted to one decimal, on every call.
		print("distPlayer: " + dist.ToString("f1"));
		return dist;
	}
}
