/// <summary>
/// Runs the base save, then saves input settings when GameData exists.
/// </summary>
public class actSliderMouseSenseH : actSliderBase
{
	public override void OnSliderChange()
	{
		base.OnSliderChange();
		
		if(GameData.Get() != null)
			GameData.Get().settings.input.Save();
	}
}
