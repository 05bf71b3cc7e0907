/*
 * Keeps a UILabel on the same object showing the FPS mode label from the video settings,
 * refreshing at start, after each level load and on every FixedUpdate tick.
 */
using System;
using UnityEngine;

[Serializable]
public class TargetFpsLabelJS : MonoBehaviour
{
    public bool verboseLog;

    private UILabel label;

    private void Awake()
    {
        label = (UILabel)gameObject.GetComponent(typeof(UILabel));
    }

    private void OnLevelWasLoaded()
    {
        label = (UILabel)gameObject.GetComponent(typeof(UILabel));
        UpdateLabel();
    }

    private void Start()
    {
        UpdateLabel();
    }

    private void FixedUpdate()
    {
        UpdateLabel();
    }

    private void UpdateLabel()
    {
        if (!label) return;

        var fpsModeLabel = GameData.Get().settings.video.GetFpsModeLabel();
        // Writes only when the text differs, so the optional log fires once per change rather than
        // on every tick.
        if (label.text != fpsModeLabel)
        {
            label.text = fpsModeLabel;
            if (verboseLog)
                Debug.Log(gameObject.name + ".QualityLabel: Property [label] has been updated with the value [" + fpsModeLabel + "]");
        }
    }
}
