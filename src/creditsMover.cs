/// <summary>
/// Moves target up by speed units per second and, once endTime seconds have passed, asks
/// sceneController to skip the credits.
/// </summary>
public class creditsMover : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject target;
	public float speed;
	public float elapsedTime;
	public float endTime;
	
	private float starty;
	
	private float dt;
	
	public creditsMover()
	{
		speed = 1.0f;
		endTime = 10.0f;
	}
	
	public virtual void Start()
	{
		starty = target.transform.position.y;
		
		elapsedTime = dt = 0;
		// Time scale 1 keeps deltaTime above zero, so the scroll and the timer advance even if an
		// earlier scene left time paused.
		UnityEngine.Time.timeScale = 1;
	}
	
	public virtual void Update()
	{
		dt = UnityEngine.Time.deltaTime;
		
		elapsedTime += dt;
		
		float newy = target.transform.position.y + speed * dt;
		
		UnityEngine.Vector3 position = target.transform.position;
		position.y = newy;
		target.transform.position = position;
		
		if(elapsedTime >= endTime)
			FinishCredits();
	}
	
	public virtual void FinishCredits()
	{
        sceneController.Get().SkipCredits();
	}
}
