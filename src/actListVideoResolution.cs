/*
 * Lists the supported screen resolutions as "WxH" strings in an NGUI popup and selects the one
 * matching the current resolution. When the user picks another entry, it switches to that
 * resolution. resolutions and resolutionNames share indices, so FindSelectedIndex turns the chosen
 * text back into a resolutions index. Start must populate the list before selecting.
 */
using UnityEngine;

[System.Serializable]
public class actListVideoResolution : MonoBehaviour
{



//PUBLIC VARS

public bool						debugBehavior			=	false;
public Resolution[]				resolutions;
public string					currentResName;
public UnityScript.Lang.Array	resolutionNames			=	new UnityScript.Lang.Array();
public UIPopupList				popupList;
public int						selectedIndex;



public virtual void Start()
{
	if (!popupList)
		popupList = (UIPopupList)gameObject.GetComponent(typeof(UIPopupList));
	
	popupList.items.Clear();
	
	StartPopulate();
	StartSelected();
}

public virtual void StartPopulate()
{
	resolutions = Screen.resolutions;
	
	for( int i=0; i<resolutions.Length; i++)
	{
		if( debugBehavior )
			print( "Adding resolution : " + resolutions[i].width + "x" + resolutions[i].height );
		
		resolutionNames.Push( resolutions[i].width + "x" + resolutions[i].height );
		
		// Equals compares the whole Resolution value, not just width and height.
		if( resolutions[i].Equals( Screen.currentResolution ) )
			currentResName = resolutions[i].width + "x" + resolutions[i].height;
	}
	
	foreach (object name in resolutionNames)
	{
		popupList.items.Add(name as string);
	}
}

public virtual void StartSelected()
{
	// IndexOf returns -1 when currentResName is null or not in the list, and Max then clamps that
	// to 0, the first entry.
	selectedIndex = System.Math.Max( 0, popupList.items.IndexOf( currentResName ) );
	
	popupList.selection = popupList.items[selectedIndex];
	
	GameData.Get().settings.ForceApply();
}

public virtual void FindSelectedIndex()
{
	for(int i = 0; i < resolutionNames.length; i++)
		if (object.Equals( resolutionNames[i], popupList.selection ))
		{
			selectedIndex = i;
			break;
		}
}

public virtual void OnSelectionChange()
{
	FindSelectedIndex();
	
	// Only width and height are compared, so picking 1920x1080 while already at 1920x1080 changes
	// nothing.
	if (resolutions[selectedIndex].width != Screen.currentResolution.width
		|| resolutions[selectedIndex].height != Screen.currentResolution.height)
		{
			if( debugBehavior )
				Debug.Log( "Setting resolution to : [" + selectedIndex + "] " + resolutionNames[selectedIndex] );
			
			Screen.SetResolution( resolutions[selectedIndex].width, resolutions[selectedIndex].height, Screen.fullScreen );
			GameData.Get().settings.Save();
			GameData.Get().settings.ForceApply();
		}
}





}// END   actListVideoResolution   CLASS
