/// <summary>
/// Copies the slider value into inputJoyThresholdH and saves input settings when GameData exists.
/// </summary>
public class actSliderJoySenseH : actSliderBase
{
	public override void OnSliderChange()
	{
		base.OnSliderChange();
		
		if(GameData.Get() != null)
		{
			GameData.Get().settings.input.inputJoyThresholdH = savedValue;
			GameData.Get().settings.input.Save();
		}		
	}
}
