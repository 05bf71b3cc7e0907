/*
 * On OnButtonClick, asks the shared video settings to step the FPS mode down.
 */
using System;
using UnityEngine;

[Serializable]
public class TargetFpsDownButtonJS : MonoBehaviour
{
    public virtual void OnButtonClick()
    {
        GameData.Get().settings.video.DecreaseFpsMode();
    }
}
