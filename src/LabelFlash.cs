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
		if(!label){
			// Falls back to a UILabel on the same object. If there is none, Update does nothing.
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
				// Once hideTime has elapsed, the show values are applied and the show phase
				// starts.
				if (hideAcc >= hideTime){
					if (flashColor){
						float rval = showColor.r;
						Color color = label.color; 
							color.r = rval;
						label.color = color;
						 
						float gval = showColor.g;
						Color color2 = label.color;
							color2.g = gval;
						label.color = color2; 
						
						float bval = showColor.b;
						Color color3 = label.color;
							color3.b = bval;
						label.color = color3; 
					}
					if (flashAlpha){
						float aval = showAlpha;
						Color color4 = label.color;
							color4.a = aval;
						label.color = color4; 
					}
					hideAcc = 0;
					hiding = false;
				}
				if (showAcc != 0) 
					showAcc = 0;
				
			}else{
				showAcc += Time.deltaTime;
				// Once showTime has elapsed, the hide values are applied. With both times at 1,
				// the label changes every second.
				if (showAcc >= showTime){
					if (flashColor){
						float rval2 = hideColor.r;
						Color color5 = label.color; 
							color5.r = rval2;
						label.color = color5;
						 
						float gval2 = hideColor.g;
						Color color6 = label.color;
							color6.g = gval2;
						label.color = color6; 
						
						float bval2 = hideColor.b;
						Color color7 = label.color;
							color7.b = bval2;
						label.color = color7;
					}
					
					if (flashAlpha){
						float aval2 = hideAlpha;
						Color color8 = label.color;
							color8.a = aval2;
						label.color = color8;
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
