/// <summary>
/// Copies the slider value into inputJoyThresholdV and saves input settings when GameData exists.
/// </summary>
public class actSliderJoySenseV : actSliderBase
{
	public override void OnSliderChange()
	{
		base.OnSliderChange();
		
		if(GameData.Get() != null)
		{
			GameData.Get().settings.input.inputJoyThresholdV = savedValue;
			GameData.Get().settings.input.Save();
		}
	}
}
