/// <summary>
/// Runs the base save, then passes val to the music volume handler and saves.
/// </summary>
public class actSliderMusicVolume : actSliderBase
{
	public virtual void OnSliderChange(float val)
	{
		base.OnSliderChange();
		
		if(GameData.Get() != null)
		{
			GameData.Get().settings.sound.OnMusicVolumeSliderChange(val);
			GameData.Get().settings.sound.Save();
		}	
	}
}
