/*
 * Keeps this object active only when PlayerPrefs has a "continue" key, and then copies that saved
 * string into continueLevel.
 */
using System;
using UnityEngine;
[Serializable]
public class continueButton : MonoBehaviour
{
    private GameData gd;
    public string continueLevel;
    public bool hasContinue;
    public virtual void Start()
    {
        if (PlayerPrefs.HasKey("continue"))
            hasContinue = true;
        // If hasContinue is already true from the Inspector, the object also stays active without
        // the saved key.
        if (hasContinue)
            continueLevel = PlayerPrefs.GetString("continue");
        else
            this.gameObject.active = false;
    }
}
