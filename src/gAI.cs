using System;
using UnityEngine;

[Serializable]
public class gAI : MonoBehaviour {

	//check for ground work n stuff
	public static bool CheckGaps(GameObject obj, bool dir, float step, float rlen) {
		// Returns true when there is a gap, meaning no collider tagged "Terrain" lies under the
		// probe point.
		bool left = true;
		
		//error handling
		if(!obj) print("gAI.CheckGaps(): ERROR: failed. no object found");
		else if(rlen<=0) print("gAI.CheckGaps(): ERROR: failed. ray length must be positive");
		else
		{
			//setup a target
			Vector3 target = new Vector3(obj.transform.position.x, obj.transform.position.y+2, obj.transform.position.z);
			// The probe starts 2 units above the object, so rlen must exceed 2 to reach the
			// object's own base.
			RaycastHit hit = new RaycastHit();
			
			//calc the offset
			if(left==dir)target.x = target.x-step;
			else if(!dir)target.x = target.x+step;
			
			//set up rays
			if(Physics.Raycast(target, Vector3.down, out hit, rlen))
			{
				//if we cast a ray, do a tag check
				if(hit.transform.tag=="Terrain")return false;
				else return true;
			}
			else return true;
		}
	
		// Invalid input also returns false, so it reads the same as ground being found.
		return false;
	}
}
