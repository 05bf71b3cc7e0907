/*
 * On OnButtonClick, asks the shared video settings to step the FPS mode up.
 */
using System;
using UnityEngine;

[Serializable]
public class TargetFpsUpButtonJS : MonoBehaviour
{
    public virtual void OnButtonClick()
    {
        GameData.Get().settings.video.IncreaseFpsMode();
    }
}
