using UnityEngine;

/// <summary>
/// Keeps a fast object from passing through colliders between two physics steps. When a step moves
/// it further than half its own collider's smallest size, a ray is cast from the previous position to
/// the current one; if it crosses a solid collider the object is pulled back to the hit point.
/// </summary>
[System.Serializable]
public class DontGoThroughThings : MonoBehaviour
{
	// how far before the hit point the object is put back
	public float skinWidth = 0.1f;

	private Vector3 previousPosition;

	public virtual void Awake()
	{
		previousPosition = transform.position;
	}

	public virtual void FixedUpdate()
	{
		Vector3 movement = transform.position - previousPosition;
		float distance = movement.magnitude;

		Vector3 size = gameObject.collider ? gameObject.collider.bounds.size : Vector3.zero;
		if (distance > System.Math.Min(size.x, System.Math.Min(size.y, size.z)) * 0.5f)
		{
			Vector3 direction = movement / distance;
			RaycastHit hit;
			// triggers do not block, so they are not counted as crossed
			if (Physics.Raycast(previousPosition, direction, out hit, distance) && !hit.collider.isTrigger)
				transform.position = hit.point - direction * skinWidth;
		}

		previousPosition = transform.position;
	}

	// Called after the object is moved on purpose (e.g. a teleport), so the move is not taken for
	// a pass through a wall.
	public virtual void SetPreviousPosition(Vector3 position)
	{
		previousPosition = position;
	}
}
