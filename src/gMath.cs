using System;
using UnityEngine;

[Serializable]
public class gMath : MonoBehaviour
{
	//returns the distance between two points on a plane
	public static float Distance(Vector3 p1, Vector3 p2)
	{
		// This is the |dx| + |dy| sum over x and y, with z ignored. For example, (0,0) to (3,4)
		// gives 7.
		float x = GetOptAbs(p1.x - p2.x);
		float y = GetOptAbs(p1.y - p2.y);
		
		return x+y;
	}
	
	//1d distance based on the x
	public static float Distance1D(float a, float b)
	{
		// Magnitudes are compared, not signed positions. For example, -5 and 5 give 0, and -2 and
		// 3 give 1.
		float p1 = GetOptAbs(a);
		float p2 = GetOptAbs(b);
		
		float res;
		
		if(p1>p2)res = p1-p2;
		else if(p1<p2)res = p2-p1;
		else res = 0;
		
		return res;
	}
	
	//check the object on it's current axis
	public static float RangeF(float target, float min, float max)
	{
		//if we are less than the minimum
		if(target<=min)target = min;
		//if we are greater than the max
		if(target>=max)target = max;
		
		//return the result
		return target;
	}
	
	//returns the desired angle ina well controlled fashion
	public static float GetAngle2D(Vector3 p1, Vector3 p2)
	{
		// The result runs from -180 to 180 degrees, with 0 along +x.
		float dy = p2.y - p1.y;
		float dx = p2.x - p1.x;
		
		return Mathf.Atan2(dy,dx) * (180 / Mathf.PI);//returns in degrees (radtoDegR has been shortcutted for efficiency)
	}
	
	//returns the rise and run for a given angle
	public static Vector3 Get2DVectorFromAngle(float angle)
	{
		// The angle is taken in degrees. For example, 90 gives (0, 1, 0) apart from float
		// rounding.
		return new Vector3(Mathf.Cos((Mathf.PI/180) * angle), Mathf.Sin((Mathf.PI/180) * angle), 0);//inverted in plane Z index due to plane definition
	}
	
	//check the value
	public static float GetOptAbs(float v)
	{
		float w = v;
		//if the value is negative
		if(w<0) w *= -1;
		
		return w;
	}
	
	//check the vector
	public static float GetAbsSpeed(GameObject obj)
	{
		// Requires a Rigidbody. The result is |vx| + |vy|, not the vector's length.
		float x = GetOptAbs(obj.rigidbody.velocity.x);
		float y = GetOptAbs(obj.rigidbody.velocity.y);
		
		return x+y;
	}
	
	//selector
	public static float Percentile()
	{
		return UnityEngine.Random.Range(0.0f, 100.0f);
	}
	
	//wrapper to unity random with floats
	public static float rngF(float min, float max)
	{
		// For floats both bounds can be returned.
		return UnityEngine.Random.Range(min, max);
	}

	//subperpetuated overload
	public static int rngI(int min, int max)
	{
		// For ints the max is exclusive, so rngI(1,100) returns 1 to 99.
		return UnityEngine.Random.Range(min, max);
	}
	
}
