/// <summary>
/// Grows this object's local scale each frame, axis by axis, by growthScale times growthSpeed times
/// deltaTime, and holds each axis at its maxScale value once the next step would pass it.
/// </summary>
public class growOverTime : UnityEngine.MonoBehaviour
{
	private UnityEngine.Vector3 startScale;
	
	public UnityEngine.Vector3 growthScale;
	public UnityEngine.Vector3 maxScale;
	
	public float growthSpeed;

	public growOverTime()
	{
		growthScale = new UnityEngine.Vector3(1f, 1f, 1f);
		maxScale = new UnityEngine.Vector3(10f, 10f, 1f);
		
		growthSpeed = 1.0f;
	}
	
	public virtual void Start()
	{
		startScale = this.transform.localScale;
	}
	
	public virtual void Update()
	{
		// With the defaults and x starting at 1, x gains 1 per second and reaches 10 after about 9
		// seconds, while z can never pass its maximum of 1.
		if(transform.localScale.x + growthScale.x * growthSpeed * UnityEngine.Time.deltaTime > maxScale.x) // this exceeds max size
		{
			UnityEngine.Vector3 scale = transform.localScale;
			scale.x = maxScale.x;
			transform.localScale = scale;
		}
		else if(transform.localScale.x + growthScale.x * growthSpeed * UnityEngine.Time.deltaTime < maxScale.x) // this is within max size
		{
			UnityEngine.Vector3 scale = transform.localScale;
			scale.x = transform.localScale.x + growthScale.x * growthSpeed * UnityEngine.Time.deltaTime;
			transform.localScale = scale;
		}

		if(transform.localScale.y + growthScale.y * growthSpeed * UnityEngine.Time.deltaTime > maxScale.y) // this exceeds max size
		{
			UnityEngine.Vector3 scale = transform.localScale;
			scale.y = maxScale.y;
			transform.localScale = scale;
		}
		else if(transform.localScale.y + growthScale.y * growthSpeed * UnityEngine.Time.deltaTime < maxScale.y) // this is within max size
		{
			UnityEngine.Vector3 scale = transform.localScale;
			scale.y = transform.localScale.y + growthScale.y * growthSpeed * UnityEngine.Time.deltaTime;
			transform.localScale = scale;
		}

		if(transform.localScale.z + growthScale.z * growthSpeed * UnityEngine.Time.deltaTime > maxScale.z) // this exceeds max size
		{
			UnityEngine.Vector3 scale = transform.localScale;
			scale.z = maxScale.z;
			transform.localScale = scale;
		}
		else if(transform.localScale.z + growthScale.z * growthSpeed * UnityEngine.Time.deltaTime < maxScale.z) // this is within max size
		{
			UnityEngine.Vector3 scale = transform.localScale;
			scale.z = transform.localScale.z + growthScale.z * growthSpeed * UnityEngine.Time.deltaTime;
			transform.localScale = scale;
		}
	}
}
