/*
 * Binds a UICheckbox to the vsync setting. At start and after each level load it reads the stored
 * value, shows it on the checkbox and reapplies it through the SetVsyncEnabled coroutine, and
 * OnActivate passes later changes to ToggleVsync.
 */
using System;
using UnityEngine;

[Serializable]
public class VsyncCheckboxJS : MonoBehaviour
{
    public UICheckbox checkbox;

    public bool isChecked;

    public virtual void Awake()
    {
        checkbox = (UICheckbox)gameObject.GetComponent(typeof(UICheckbox));
    }

    public virtual void Start()
    {
        isChecked = GameData.Get().settings.video.GetVsyncEnabled();
        checkbox.isChecked = isChecked;
        // Started as a coroutine on this component, so it stops if this object is disabled or
        // destroyed before it finishes.
        StartCoroutine(GameData.Get().settings.video.SetVsyncEnabled(isChecked));
    }

    private void OnLevelWasLoaded()
    {
        checkbox = (UICheckbox)gameObject.GetComponent(typeof(UICheckbox));
        isChecked = GameData.Get().settings.video.GetVsyncEnabled();
        checkbox.isChecked = isChecked;
        StartCoroutine(GameData.Get().settings.video.SetVsyncEnabled(isChecked));
    }

    public virtual void OnActivate(bool enabled)
    {
        isChecked = enabled;
        GameData.Get().settings.video.ToggleVsync(enabled);
    }
}
