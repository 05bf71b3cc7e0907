/*
 * Hides the reset text on start and reloads the "Main (JS)" scene when this object is clicked.
 */
using System;
using UnityEngine;
[Serializable]
public class Restart_js : MonoBehaviour
{
    public GUIText resetText;
    public virtual void Start()
    {
        resetText.enabled = false;
    }
    public virtual void OnMouseDown()
    {
        Application.LoadLevel("Main (JS)");
    }
}
