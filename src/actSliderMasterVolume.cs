/// <summary>
/// Runs the base save, then passes val to the master volume handler and saves.
/// </summary>
public class actSliderMasterVolume : actSliderBase
{
	public virtual void OnSliderChange(float val)
	{
		base.OnSliderChange();
		
		if(GameData.Get() != null)
		{
			GameData.Get().settings.sound.OnMasterVolumeSliderChange(val);
			GameData.Get().settings.sound.Save();
		}		
	}
}
