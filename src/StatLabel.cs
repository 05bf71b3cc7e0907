/*
 * Shows a float in the UILabel on the same object. Start, and then every LateUpdate while update
 * is set, calls UpdateValue, which refreshes value through the overridable DoStart and writes it
 * with decimalsShown decimals plus suffix.
 */
using UnityEngine;

[System.Serializable()]
public class StatLabel : MonoBehaviour 
{
	protected float value;
	public int decimalsShown;
	public string suffix = string.Empty;

	public bool update;
	public bool init;
	public bool doInit;

	protected UILabel gui;
		
	#region manage update
	public virtual void Start()
	{
		if(GetComponent(typeof(UILabel))) gui = (UILabel)GetComponent(typeof(UILabel));
		UpdateValue();		
	}
	public virtual void OnEnable() { init = false; update = true;	}
	public virtual void LateUpdate() { if( update ) UpdateValue(); }
	#endregion
	
	public virtual void UpdateValue() 
	{
		// With doInit, DoStart runs once per enable, because OnEnable clears init; without it,
		// DoStart runs on every update.
		if(doInit) { if(!init) { DoStart(); init = true; } } else DoStart(); 
		if(gui) sGUI.setGUIText(gui, (value.ToString("F"+decimalsShown)+suffix));
	}
	
	public virtual void DoStart() { value = 0; }
}
