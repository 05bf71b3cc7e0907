/// <summary>
/// Empty MonoBehaviour whose Awake, Start and Update hooks do nothing.
/// </summary>
public class template : UnityEngine.MonoBehaviour
{
	public virtual void Awake()
	{
	}
	
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
	}
}
