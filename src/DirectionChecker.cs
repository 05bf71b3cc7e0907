using UnityEngine;

/// <summary>
/// Tells which way the player faces: 1 for right, -1 for left. Like fireProjectile and
/// AimAtMouse, it reads the sign of the skeleton's x scale, and a zero scale counts as left.
/// </summary>
[System.Serializable]
public class DirectionChecker : MonoBehaviour
{
	public int CurrentDirection
	{
		get
		{
			// the skeleton is the one fireProjectile on this object flips and aims with
			Transform skeletonTransform = ((fireProjectile)GetComponent(typeof(fireProjectile))).skeletonTransform;
			if (skeletonTransform.localScale.x > 0) return 1;
			return -1;
		}
	}
}
