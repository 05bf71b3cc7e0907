/// <summary>
/// Shows or hides button and its children to follow gameController.hasLaser, checked every fixed
/// update: objects with a renderer have it switched on or off, the rest are activated or
/// deactivated.
/// </summary>
public class firemodeLaserButton : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject button;

	private gameController gc;

	private UnityEngine.Component[] children;

	public virtual void Start()
	{
		Initialize();
	}

	public virtual void OnLevelWasLoaded()
	{
		Initialize();
	}

	public virtual void Initialize()
	{
		gc = gameController.Get();

		// The list includes button itself and, with no includeInactive argument, only objects
		// active at this moment.
		this.children = button.GetComponentsInChildren(typeof(UnityEngine.Transform));
	}

	public virtual void FixedUpdate()
	{
		UpdateButton();
	}

	public virtual void UpdateButton()
	{
		if(gameController.hasLaser)
		{
			foreach(UnityEngine.Transform child in this.children)
			{
				if(child.gameObject.renderer != null)
					child.gameObject.renderer.enabled = true;
				else
					child.gameObject.SetActive(true);
			}
	
		}
		else
		{
			foreach(UnityEngine.Transform child in this.children)
			{
				if(child.gameObject.renderer != null)
					child.gameObject.renderer.enabled = false;
				else
					child.gameObject.SetActive(false);
			}
		}
	}
}
