using UnityEngine;

/// <summary>
/// The robot platform that fireProjectile.deployRobot spawns. It flies away from the player, on the
/// side it was deployed, until paused; a second press (fireProjectile) resumes it. Once dying is set
/// (roboMode lets the container fall) it stops moving.
/// </summary>
[System.Serializable]
public class NewRobotPlatform : MonoBehaviour
{
	public bool paused = false;
	public bool dying = false;

	// units per second
	public float speed = 2.0f;

	// 1 flies right, -1 flies left
	private float direction = 1;

	public virtual void Start()
	{
		// deployRobot spawns the robot ahead of where the player faces
		if (transform.position.x < gameController.player.transform.position.x)
			direction = -1;
	}

	public virtual void Update()
	{
		if (paused || dying)
			return;

		transform.Translate(new Vector3(direction * speed * Time.deltaTime, 0, 0));
	}
}
