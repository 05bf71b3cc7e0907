/// <summary>
/// Writes text to label while this object is UICamera's selected object; otherwise clears the label
/// only if it still shows this text.
/// </summary>
public class tooltipButton : UnityEngine.MonoBehaviour
{
	public UILabel label;

	public string text;

	public tooltipButton()
	{
		text = string.Empty;
	}

	public virtual void Update()
	{
		if(label != null && text != string.Empty && text != null)
		if(UICamera.selectedObject == this.gameObject)
		{
			if(label.text != text)
				label.text = text;
		}
		else
		{
			if(label.text == text)
				label.text = string.Empty;
		}
	}
}
