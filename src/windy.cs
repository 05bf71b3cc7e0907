using System;
using UnityEngine;

//rotating model controller - windy applications
// - angle constrained
// - rate of adjust adjustable
// - startup direction set by boolean (true = positive, falase = negative)
// - up to object to apply shading (if required)
[Serializable]
public class windy : MonoBehaviour
{
	//class properties
	private float angle;
	/// <summary>
	/// In degrees per frame, so the sway speed follows the frame rate.
	/// </summary>
	public float adjustRate = 1.0f;
	
	public bool useRandomAdjustRate = true;
	public float randomAdjustRateMin = .1f;
	public float randomAdjustRateMax = .3f;
	
	public float maxAdjustment = 10.0f;
	private float maxAngle;
	
	public float minAdjustment = 10.0f;
	private float minAngle;
	
	public bool useRandomAdjustAngle = true;
	public float randomMinAdjustAngleMin = 2;
	public float randomMinAdjustAngleMax = 4;
	
	public float randomMaxAdjustAngleMin = 2;
	public float randomMaxAdjustAngleMax = 4;
	
	public bool adjustDir;
	public bool randomAdjustDir = true;//this randomizes the turn direction
	
	//screen bounds check
	private bool runUpdate = true;
	public string ScreenBottomName = "ScreenBottom";
	private GameObject ScreenBottom;
	public string ScreenLeftName = "ScreenLeft";
	private GameObject ScreenLeft;
	public string ScreenRightName = "ScreenRight";
	private GameObject ScreenRight;
	public string ScreenTopName = "ScreenTop";
	private GameObject ScreenTop;
	
	//accumulator for update call checks
	private float accumulator;
	/// <summary>
	/// The on-screen test runs once per this many seconds rather than every frame.
	/// </summary>
	private float updateCheck = 1.0f;//the time to wait for updates if the object is not prime to update.
	
	//built in constructor
	public virtual void Start()
	{
		//get the screen bounds
		ScreenBottom = GameObject.Find(ScreenBottomName);
		ScreenLeft = GameObject.Find(ScreenLeftName);
		ScreenRight = GameObject.Find(ScreenRightName);
		ScreenTop = GameObject.Find(ScreenTopName);
		
		//check the rate
		if(useRandomAdjustRate)adjustRate = gMath.rngF(randomAdjustRateMin, randomAdjustRateMax);
		
		//get my angle
		angle = transform.localEulerAngles.z;
		
		//check for random
		if(useRandomAdjustAngle)
		{
			minAdjustment = gMath.rngF(randomMinAdjustAngleMin, randomMinAdjustAngleMax);//what the low end of the adjustment is
			maxAdjustment = gMath.rngF(randomMaxAdjustAngleMin, randomMaxAdjustAngleMax);//what the high end of the adjustment is
		}
		//compose the min/max
		minAngle = angle - minAdjustment;
		maxAngle = angle + maxAdjustment;
		
		//checkers for dir
		if(randomAdjustDir)
		{
			// The integer range excludes 100, so the roll is 1–99 and true comes up 49 times in
			// 99.
			if(gMath.rngI(1,100)>50)adjustDir = true;
			else adjustDir = false;
		}
		
		//start it off to zero
		accumulator = 0;
	}
	
	//checks for update
	public virtual void Update()
	{
		//state variables for loop
		bool dir = true;
		
		//track time
		accumulator += Time.deltaTime;
		//check again if we are not in update, or if we have passed the time
		if(accumulator>updateCheck)
		{
			//see if we should be updating
			runUpdate = IsOnScreen();
			//clear the accumulator
			accumulator = 0;
		}
		
		//start processing
		if(runUpdate)
		{
			//are we in dir
			if(dir==adjustDir)
			{
				//are we under the max angle
				if(angle<maxAngle)angle+=adjustRate;
				//we need to leap the other direction
				else adjustDir=false;
			}
			else if(!adjustDir)
			{
				//are we over the minimum angle
				if(angle>minAngle)angle-=adjustRate;
				//we need to leap the other direction
				else adjustDir=true;
			}
			
			//Figure out the direction and apply the rotate
			Vector3 euler = gameObject.transform.localEulerAngles;
			euler.z = angle;
			
			// Only z is rewritten. The x and y euler angles are kept as read.
			gameObject.transform.localEulerAngles = euler;
		}
	}
	
	//put the object in update if it is ready
	public virtual bool IsOnScreen()
	{
		//set the initial status to true
		bool state = true;
		//check bottom if specified
		if(ScreenBottom)
		{
			if(gameObject.transform.position.y<ScreenBottom.transform.position.y)state=false;
		}
		//check left if specified
		if(ScreenLeft)
		{
			if(gameObject.transform.position.x<ScreenLeft.transform.position.x)state=false;
		}
		//check right if specified
		if(ScreenRight)
		{
			if(gameObject.transform.position.x>ScreenRight.transform.position.x)state=false;
		}
		//check top if specified
		if(ScreenTop)
		{
			if(gameObject.transform.position.y>ScreenTop.transform.position.y)state=false;
		}
		
		//return the status of the update check
		return state;
	}
}
