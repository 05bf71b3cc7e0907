/// <summary>
/// Registers the object mo as the game controller's circle on Awake, Start and OnEnable, and
/// empties that slot on OnDisable and OnDestroy; each step does nothing while no game controller
/// exists.
/// </summary>
public class circle : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject mo;

	public virtual void Awake()
	{
		AssignCircle();
	}
	
	public virtual void Start()
	{
		AssignCircle();
	}
	
	public virtual void OnEnable()
	{
		AssignCircle();
	}
	
	public virtual void OnDisable()
	{
		ClearCircle();
	}
	
	public virtual void OnDestroy()
	{
		ClearCircle();
	}
	
	public virtual void AssignCircle()
	{
		if(mo != null && gameController.Get() != null && gameController.Get().circle != mo)
			gameController.Get().circle = mo;
	}
	
	public virtual void ClearCircle()
	{
		if(gameController.Get() != null && gameController.Get().circle != null)
			gameController.Get().circle = null;
	}
}
