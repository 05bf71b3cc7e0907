/*
 * Each frame, hides every listed object while the cached video settings have vsync on, and shows
 * them again when it is off.
 */
using UnityEngine;

[System.Serializable]
public class HideWhenVsync : MonoBehaviour {

	public GameObject[] objs;

	public GameSettingsVideo videoSettings;

	public virtual void  Start (){
		videoSettings = GameData.Get().settings.video;	
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		if (videoSettings.vsyncEnabled){
			if (objs != null) {
				foreach (GameObject obj in objs) {
					// Null or destroyed entries are skipped, and SetActive is called only when the
					// state would change.
					if (obj && obj.activeSelf) 
						obj.SetActive(false);
				}
			}
		}
		else {
			if (objs != null) {
				foreach (GameObject obj in objs) {
					if (obj && !obj.activeSelf)
						obj.SetActive(true);
				}
			}
		}
	}
}
