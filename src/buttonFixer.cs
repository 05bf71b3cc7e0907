/// <summary>
/// Makes the tween target of this object's UIButton show the button's hover color while this object
/// is UICamera's selected object, and the target's original color otherwise. Awake gathers the
/// button, hover color, target and starting color; Update then writes whichever color applies every
/// frame, only when it differs.
/// </summary>
public class buttonFixer : UnityEngine.MonoBehaviour
{
	public UIButton button;
	public UnityEngine.GameObject target;
	public UnityEngine.Color startColor;
	public UnityEngine.Color selectedColor;
	
	public buttonFixer()
	{
		startColor = UnityEngine.Color.white;
		selectedColor = UnityEngine.Color.white;
	}
	
	public virtual void Awake()
	{
		// Without a UIButton, Awake stops here and target and both colors keep their inspector or
		// constructor values.
		button = ((UIButton)(this.gameObject.GetComponent(typeof(UIButton))));
		
		if(button == null)
			return;
		
		selectedColor = button.hover;
		
		target = button.tweenTarget;
		
		if(target == null)
			return;
		
		// A UISprite on the target takes priority; a UILabel's color is used only when there is no
		// sprite.
		if(((UISprite)(target).GetComponent(typeof(UISprite))) != null)
			startColor = ((UISprite)(target).GetComponent(typeof(UISprite))).color;
		
		else if(((UILabel)(target).GetComponent(typeof(UILabel))) != null)
			startColor = ((UILabel)(target).GetComponent(typeof(UILabel))).color;
	}
	
	public virtual void Update()
	{
		if(target == null)
			return;
		
		// Because this runs every frame, any other change to the target's color is undone on the
		// next one.
		if(UICamera.selectedObject != this.gameObject)
		{
			if(((UISprite)(target).GetComponent(typeof(UISprite))) != null)
			{
				if(((UISprite)(target).GetComponent(typeof(UISprite))).color != startColor)
					((UISprite)(target).GetComponent(typeof(UISprite))).color = startColor;
			}
			else if(((UILabel)(target).GetComponent(typeof(UILabel))) != null)
			{
				if(((UILabel)(target).GetComponent(typeof(UILabel))).color != startColor)
					((UILabel)(target).GetComponent(typeof(UILabel))).color = startColor;				
			}
		}
		else if(UICamera.selectedObject == this.gameObject)
		{
			if(((UISprite)(target).GetComponent(typeof(UISprite))) != null)
			{
				if(((UISprite)(target).GetComponent(typeof(UISprite))).color != selectedColor)
					((UISprite)(target).GetComponent(typeof(UISprite))).color = selectedColor;
			}
			else if(((UILabel)(target).GetComponent(typeof(UILabel))) != null)
			{
				if(((UILabel)(target).GetComponent(typeof(UILabel))).color != selectedColor)
					((UILabel)(target).GetComponent(typeof(UILabel))).color = selectedColor;				
			}
		}
	}
}
