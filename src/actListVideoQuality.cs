/*
 * Fills an NGUI popup list with Unity's quality level names, selects the current level, and
 * applies whatever level the user picks. Start clears the list, then runs StartPopulate before
 * StartSelected, because the selection step reads the newly added items. OnSelectionChange maps
 * the chosen text back to an index through names, then sets, saves and applies that level.
 */
using UnityEngine;

[System.Serializable]
public class actListVideoQuality : MonoBehaviour
{



public bool					debugBehavior			=	false;
public string[]				names;
public UIPopupList			popupList;
public int					selectedIndex;
public QualityLevel			currentQualityName;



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
	names = QualitySettings.names;
	
	for( int i=0; i<names.Length; i++)
	{
		if( debugBehavior )
			print( "Adding quality setting :  [" + i + "] " + names[i] );
		
		popupList.items.Add( names[i] );
		
		if( i == QualitySettings.GetQualityLevel() )
			currentQualityName = (QualityLevel)QualitySettings.GetQualityLevel();
	}
}

public virtual void StartSelected()
{
	selectedIndex = QualitySettings.GetQualityLevel();
	
	// Items were added in QualitySettings.names order, so a list index equals a quality level:
	// level 2 selects the third name.
	popupList.selection = popupList.items[selectedIndex];
	GameData.Get().settings.ForceApply();
}

public virtual void FindSelectedIndex()
{
	for(int i = 0; i < names.Length; i++)
		if (names[i] == popupList.selection)
		{
			selectedIndex = i;
			break;
		}
}


public virtual void OnSelectionChange()
{
	FindSelectedIndex();
	
	// A level is set, saved and applied only if it changed, so choosing the current level again
	// does nothing.
	if( selectedIndex != QualitySettings.GetQualityLevel() )
	{
		if( debugBehavior )
			Debug.Log( "Setting quality setting to : [" + selectedIndex + "] " + names[selectedIndex] );
		
		QualitySettings.SetQualityLevel( selectedIndex );
		GameData.Get().settings.Save();
		GameData.Get().settings.ForceApply();
	}
}



}// END   actListVideoQuality   CLASS
