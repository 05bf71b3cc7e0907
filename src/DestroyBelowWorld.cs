using System;
using UnityEngine;

[Serializable]
public class DestroyBelowWorld : MonoBehaviour
{
	public bool debugBehavior = false; // prints more about this object's tracking behaviors.

	// private timers for offscreen state.
	GameObject WorldBottomObj = null;
	float WorldBottomY = 0.0f;
	public float offscreenDelay = 1.0f;
	private float offscreenAcc = 0.0f;
	bool sent = false;

	// Use this for initialization
	public /*override*/ void Start()
	{
		// The world bottom is read once here, so moving BottomRightTarget later does not change
		// the threshold; without it the object is never removed.
		if (gameController.Get() && gameController.Get().BottomRightTarget)
		{
			WorldBottomObj = gameController.Get().BottomRightTarget;
		}

		if (WorldBottomObj)
		{
			WorldBottomY = WorldBottomObj.transform.position.y;
			if (debugBehavior)
				Debug.Log(gameObject.name + ".DestroyBelowWorld.Start(): WorldBottomY is " + WorldBottomY.ToString("f1"));
		}
		else
			Debug.LogWarning(gameObject.name + ".DestroyBelowWorld.Start(): WorldBottomObj was not found. Object did not initialize properly. Please ensure configuration of Player and GameController objects.");
	}

	// Update is called once per frame
	public /*override*/ void Update()
	{
		// if static found, check the y position of this object vs the static world bottom bounds.
		if (WorldBottomObj)
		{
			if (transform.position.y < WorldBottomY)
				OnBelowWorld();
			else
				OnAboveWorld();
		}
	}

	/// <summary>
	/// Called every frame while below the bottom; the timer only accumulates across consecutive
	/// frames below, e.g. delay 1.0 at 60 fps removes after about 60 frames.
	/// </summary>
	public /*override*/ void OnBelowWorld()
	{
		// Once Destroy has been requested the object lives until the end of the frame, so this
		// stops a second request.
		if (sent) return;

		// timer increases when object is below screen. when time is great than delay variable, destroy unnecessary object.
		offscreenAcc += Time.deltaTime;
		if (offscreenAcc >= offscreenDelay)
		{
			if (debugBehavior)
				Debug.Log(gameObject.name + ".DestroyBelowWorld.OnBelowWorld(): OnBelowWorld timed update sequence.");

			// only perform removal if object is truly below world bottom MIN bound.
			if (transform.position.y < WorldBottomY)
			{
				if (!sent)
				{
					sent = true;
					Destroy(gameObject); // remove the object after being below the world for the delay.
				}
			}
			// The timer resets after each check, so an object that rose back up restarts the full
			// delay.
			offscreenAcc = 0;
		}
	}

	/// <summary>
	/// Clears the sent flag and the timer when back above the bottom.
	/// </summary>
	public /*override*/ void OnAboveWorld()
	{
		offscreenAcc = 0;
		if (sent)
		{
			if (debugBehavior)
				Debug.Log(gameObject.name + ".DestroyBelowWorld.OnAboveWorld(): Player is no longer below the world border.");
			sent = false;
		}
	}
}
