/*
 * Text counterpart of StatLabel that shares the same Start, OnEnable and LateUpdate cycle. It
 * writes value followed by suffix into the same object's UILabel. When an override leaves value
 * null, only the suffix is shown.
 */
using UnityEngine;

[System.Serializable()]
public class StatLabelString : MonoBehaviour 
{
	protected string value;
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
		if(doInit) { if(!init) { DoStart(); init = true; } } else DoStart(); 
		if(gui) sGUI.setGUIText(gui, (value+suffix));
	}
	
	/// <summary>
	/// The default text is "-"; overrides replace this step and don't call it.
	/// </summary>
	public virtual void DoStart() { value = "-"; }
}
