/// <summary>
/// Keeps a UISlider's value in PlayerPrefs under sliderName. Awake, rerun on each OnEnable, loads
/// the stored float, or defaultValue when none exists, into the slider after checking that the
/// slider, its UISlider and the key are present. OnSliderChange copies the slider value into
/// savedValue, shows it on the optional label and stores it.
/// </summary>
public class actSliderBase : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject slider;
	public UnityEngine.GameObject label;
	
	public string sliderName;
	protected float savedValue;
	
	public float defaultValue;
	
	public actSliderBase()
	{
		sliderName = string.Empty;
		defaultValue = 0.5f;
	}
	
	protected virtual void Awake()
	{
		// With no slider assigned, the UISlider is looked up on this object itself.
		if(slider == null)
			slider = this.gameObject;
		
		if(slider == null)
			UnityEngine.Debug.LogWarning(gameObject.name + ".actSliderBase : Slider not found.");
		
		else if(slider.GetComponent(typeof(UISlider)) == null)
			UnityEngine.Debug.LogWarning(gameObject.name + ".actSliderBase : Assigned slider does not have a UISlider component.");
		
		else if(sliderName == null || sliderName == string.Empty)
			UnityEngine.Debug.LogWarning(gameObject.name + ".actSliderBase : sliderName is blank or null");

		else
		{
			// A value saved by an earlier OnSliderChange under the same key takes priority over
			// defaultValue.
			if(UnityEngine.PlayerPrefs.HasKey(sliderName))
				savedValue = UnityEngine.PlayerPrefs.GetFloat(sliderName);
			else
				savedValue = defaultValue;
			
			((UISlider)slider.GetComponent(typeof(UISlider))).sliderValue = savedValue;
		}
	}
	
	protected virtual void OnEnable()
	{
		Awake();
	}
	
	public virtual void OnSliderChange()
	{
		if(slider == null)
			UnityEngine.Debug.LogWarning(gameObject.name + ".actSliderBase : Slider not found.");
		else
		{
			// Reading and labelling happen even with a blank sliderName; only the save depends on
			// it.
			savedValue = ((UISlider)slider.GetComponent(typeof(UISlider))).sliderValue;
			
			if(label != null)
				SetLabel(savedValue);
			
			if(sliderName == null || sliderName == string.Empty)
				UnityEngine.Debug.LogWarning(gameObject.name + ".actSliderBase : sliderName is blank or null");
			else
				UnityEngine.PlayerPrefs.SetFloat(sliderName, savedValue);
		}
	}
	
    public virtual void SetLabel(float v)
    {
		// The label shows whole percent: 0.5 becomes "50%" and 0.456 rounds to "46%".
		float percent = v * 100.0f;
		if(label == null)
		{
			UnityEngine.Debug.LogWarning(gameObject.name + ".actSliderBase : Label not found.");
		}
		else if(((UILabel)label.GetComponent(typeof(UILabel))) == null)
		{
			UnityEngine.Debug.LogWarning(gameObject.name + ".actSliderBase : Assigned label does not have a UILabel component.");			
		}
		else
		{
			((UILabel)label.GetComponent(typeof(UILabel))).text = percent.ToString("F0") + "%";
		}
    }
}
