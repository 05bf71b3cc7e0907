/*
 * At start it hides the audio, input, game and keys panels and shows the video panel, so video
 * settings open first. Unassigned panels are skipped, and Update does nothing.
 */
using UnityEngine;

[System.Serializable]
public class SettingsPanel : MonoBehaviour
{



public GameObject		audioPanel;
public GameObject		inputPanel;
public GameObject		gamePanel;
public GameObject		videoPanel;
public GameObject		keysPanel;



public virtual void Start()
{
	if (audioPanel != null)
		audioPanel.SetActive(false);
	
	if (inputPanel != null)
		inputPanel.SetActive(false);
	
	if (gamePanel != null)
		gamePanel.SetActive(false);
	
	if (keysPanel != null)
		keysPanel.SetActive(false);
	
	if (videoPanel != null)
		videoPanel.SetActive(true);
}

public virtual void Update()
{

}












}// END   SettingsPanel   CLASS
