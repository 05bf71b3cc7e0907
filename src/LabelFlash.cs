/*
 * Makes a UILabel blink by switching between two looks. After showTime seconds in the shown phase,
 * its colour, alpha or both switch to the hide values. After hideTime seconds hidden, they switch
 * back to the show values. Start finds the label and begins in the shown phase; Update does the
 * timing and stays idle while no label is set.
 */
using UnityEngine;

[System.Serializable]
public class LabelFlash : MonoBehaviour {

	public UILabel label;
	
	public bool flashColor = false;
	private Color originColor;

	public bool flashAlpha= false;
	private float originAlpha;
	
	private bool hiding;
	private float hideAcc;
	public float hideTime=1.0f;
	public Color hideColor=new Color(0, 0, 0);
	public float hideAlpha;
	
	private float showAcc;
	public float showTime=1.0f;	
	public Color showColor=new Color(1, 1, 1);
	public float showAlpha=1;

	// Use this for initialization
	public virtual void  Start (){
		// When no label is assigned, a UILabel on the same game object is used; without one, Start
		// returns early.
		if(!label){
			if( gameObject.GetComponent(typeof(UILabel)) ) label = ((UILabel) gameObject.GetComponent(typeof(UILabel)));
			else{
				print (gameObject.name + "LabelFlash.Start():  no label");
				return;
			}
		}
		
		if(label){
			originColor.r = label.color.r;
			originColor.g = label.color.g;
			originColor.b = label.color.b;
			originAlpha = label.color.a;
		}
		hiding = false;
	}
	

	public virtual void  Update (){
		if( label ){
			if (hiding){
				hideAcc += Time.deltaTime;
				if (hideAcc >= hideTime){
					if (flashColor){
						// Color is a struct, so each channel is changed on a copy and written back
						// to label.color.
						Color color = label.color; 
							color.r = showColor.r;
						label.color = color;
						 
						color = label.color;
							color.g = showColor.g;
						label.color = color; 
						
						color = label.color;
							color.b = showColor.b;
						label.color = color; 
					}
					if (flashAlpha){
						Color color = label.color;
							color.a = showAlpha;
						label.color = color; 
					}
					// Time past hideTime is dropped, so at 60 fps with hideTime 1 the hidden phase
					// ends on the first frame at or past one second.
					hideAcc = 0;
					hiding = false;
				}
				if (showAcc != 0) 
					showAcc = 0;
				
			}else{
				showAcc += Time.deltaTime;
				if (showAcc >= showTime){
					if (flashColor){
						Color color = label.color; 
							color.r = hideColor.r;
						label.color = color;
						 
						color = label.color;
							color.g = hideColor.g;
						label.color = color; 
						
						color = label.color;
							color.b = hideColor.b;
						label.color = color;
					}
					
					if (flashAlpha){
						Color color = label.color;
							color.a = hideAlpha;
						label.color = color;
					}
					showAcc = 0;
					hiding = true;
				}
				if (hideAcc != 0) 
					hideAcc = 0;
			}
		}
	}
}
