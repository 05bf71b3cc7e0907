using UnityEngine;

/// <summary>
/// HUD button that counts a cooldown down in whole seconds on its label. The owners (fireProjectile
/// for the scout, roboMode for the robot) switch cooldown on and off and reset cdElapsed and
/// cdDuration; the button only runs the elapsed time and the label while cooldown is on.
/// </summary>
[System.Serializable]
public class uiCooldownButton : MonoBehaviour
{
	public bool cooldown = false;
	public float cdElapsed = 0.0f;
	public float cdDuration = 0.0f;

	// the countdown label; if not assigned, the first UILabel on the button or its children
	public UILabel label;

	public virtual void Awake()
	{
		if (!label)
			label = (UILabel)gameObject.GetComponentsInChildren(typeof(UILabel))[0];
	}

	public virtual void Update()
	{
		if (cooldown)
		{
			// deltaTime is 0 while paused, so the countdown stops with the game
			cdElapsed += Time.deltaTime;

			// seconds left, rounded up, and 0 once the duration is over
			int seconds = 0;
			if (cdElapsed < cdDuration)
				seconds = (int)System.Math.Ceiling(cdDuration - cdElapsed);
			SetLabelText(seconds);
		}
		else if (label.text != string.Empty)
			// no cooldown, no number
			label.text = string.Empty;
	}

	public virtual void SetLabelText(int seconds)
	{
		label.text = seconds.ToString();
	}
}
