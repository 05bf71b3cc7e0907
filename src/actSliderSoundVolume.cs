/// <summary>
/// Runs the base save for the slider, then saves the sound settings.
/// </summary>
public class actSliderSoundVolume : actSliderBase
{
	public virtual void OnSliderChange(float val)
	{
		base.OnSliderChange();
		
		if(GameData.Get() != null)
			GameData.Get().settings.sound.Save();
	}
}
