/*
 * Ties a UICheckbox to the vertical joystick inversion flag in the input settings: start and each
 * level load copy the flag onto the checkbox, and OnActivate writes the new state back.
 */
using System;
using UnityEngine;

[Serializable]
public class invertJoyV_Checkbox : MonoBehaviour
{
    public UICheckbox checkbox;

    public bool isChecked;

    public virtual void Awake()
    {
        checkbox = (UICheckbox)gameObject.GetComponent(typeof(UICheckbox));
    }

    public virtual void Start()
    {
        isChecked = GameData.Get().settings.input.invertJoyY;
        checkbox.isChecked = isChecked;
        GameData.Get().settings.input.invertJoyY = isChecked;
    }

    private void OnLevelWasLoaded()
    {
        checkbox = (UICheckbox)gameObject.GetComponent(typeof(UICheckbox));
        isChecked = GameData.Get().settings.input.invertJoyY;
        checkbox.isChecked = isChecked;
        GameData.Get().settings.input.invertJoyY = isChecked;
    }

    public virtual void OnActivate(bool enabled)
    {
        isChecked = enabled;
        GameData.Get().settings.input.invertJoyY = enabled;
        // Save is called after each change, so every toggle reaches it individually rather than in
        // a batch.
        GameData.Get().settings.input.Save();
    }
}
