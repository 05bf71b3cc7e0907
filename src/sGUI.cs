/*
 * Sets a UILabel's text, writing only when the text changes and clearing it for null or empty
 * input; a null label is only logged.
 */
using UnityEngine;

[System.Serializable]
public class sGUI : MonoBehaviour
{
	public static void setGUIText( UILabel label, string text)
	{
		if( label)
		{
			if( !string.IsNullOrEmpty(text) && text != string.Empty)
			{
				if( label.text != text)
					label.text = text;
			}
			else
				label.text = string.Empty;
		}
		else
			print( "sGUI.setGUIText(): BUG:  no label provided.");
	}
}
