/*
 * On Awake, activates at most one of the zones objects, walking them in order and giving each its
 * own roll against zonesOdds. The first hit wins, so earlier zones take priority.
 */
using UnityEngine;

[System.Serializable]
public class rainRNG : MonoBehaviour {
	
	private GameObject zone;
	public GameObject[] zones;
	public float [] zonesOdds;
	
	public bool debugBehavior=false;
	
	
	// Use this for initialization
	public virtual void  Awake (){
	
	    if(debugBehavior)
			print(gameObject.name+".rainRNG.Awake():  "); 
		if( 0 < zones.Length ){
			
			if(debugBehavior){
				int zone_length = zones.Length-1; 
				print(gameObject.name + ".rainRNG.Awake():  get rng between 0 and "+zone_length);
			} 
			
		    int rng = 0;
			int index = 0;
			int selected = -1;
			foreach( GameObject z in zones ){
			    // The roll is truncated to an int, so 30.7 counts as 30 and hits odds of 30.
			    rng = (int)gMath.Percentile();
				
			    if(debugBehavior)
					print(gameObject.name + ".rainRNG.Awake():  rng is:  "+ rng+ ", and odds are "+ zonesOdds[index]); 
		
			    // Odds of 0 always miss; zonesOdds must be at least as long as zones.
			    if( zonesOdds[index]==0 || rng > zonesOdds[index] ){
					if(debugBehavior)
						print(gameObject.name+".rainRNG.Awake():  miss");
			       
			     }else{
					 
					if(debugBehavior)
						print(gameObject.name+".rainRNG.Awake():  hit");

					selected = index;
					break;
			    
				 }
			     index ++;
			}
			
			
			// With no hit, no zone is activated.
			if(selected==-1){
				if(debugBehavior)
					print(gameObject.name+ ".rainRNG.Awake():  no selection made, it is not raining");
			}else{
				zone=zones[selected];
				zone.SetActive(true);
				
				
				
			}
		    
		}else if( 0 == zones.Length ){
			if(debugBehavior)
		        print(gameObject.name+ ".rainRNG.Awake():  has no zones, no zone spawned"); // no landscape could be determined
		} 

	}
}
