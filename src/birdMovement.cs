using UnityEngine;
using System;

/// <summary>
/// Flies the bird toward the mouse while gameController.inputStop is set, and stops it otherwise.
/// </summary>
public class birdMovement : MonoBehaviour
{
    public Vector3 mousePos = new Vector3(0,0,0);
    public Vector3 toMouseDir = new Vector3(0,0,0);
    public float speed = 100;
    public bool  useAngle = true;
    public GameObject skeleton;

    [NonSerialized]
    public static string birdName;

    //----------------------------------------MOVEMENT

    // Prevent jitteriness.
    [NonSerialized]
    protected static float MOVEMENT_THRESHOLD = 0.1f;
    public float angle;

    public virtual void Start ()
    {
        birdName = gameController.scoutName;
    }

    // Update is called once per frame
    public virtual void Update ()
	{
        // If the game isn't paused...
        if (Time.timeScale == 0)
            return;

		// We only want to move when the scout is flying, not when we're moving the character around.
		if (gameController.inputStop)
        {
            GetMouseInfo();
            
            ChaseMouse();

            // Only rotate the bird if angle use is on.
            if (useAngle)
            	GetAngle();
        }  
        else
        {
            // Stop moving.
            if (rigidbody.velocity != new Vector3(0,0,0))
                rigidbody.velocity = new Vector3(0,0,0);
        }

	}


    // Determine the direction from the bird to the mouse.
    public virtual void GetMouseInfo ()
    {
        mousePos = mouseMovement.Get().GetPos3D();
        toMouseDir.x = (mouseMovement.Get().GetX() - gameObject.transform.position.x);
        toMouseDir.y = (mouseMovement.Get().GetY() - gameObject.transform.position.y);
        // The bird chases on the screen's plane, so its depth takes no part in the normalization.
        toMouseDir.z = 0;

        toMouseDir.Normalize();
    }

    // Get the angle for the bird.
    public virtual void GetAngle ()
    {
        angle = gMath.GetAngle2D(gameObject.transform.position, mousePos);
		
        float angleOffset = 0;

        // To the right...
        if (gameObject.transform.position.x <= mousePos.x)
        {
            // Rotation changes only within 20 degrees up or 40 down. Outside that range the last
            // rotation stays.
            if ((angle > 0 && angle < 20) || (angle > -40 && angle < 0))
            {
                float newRot = angle + angleOffset;
                Vector3 localAngles = skeleton.transform.localEulerAngles;
                skeleton.transform.localEulerAngles = new Vector3(localAngles.x, localAngles.y, newRot);
            }
        }

        // To the left...
        else
        {
            // Adding 180 turns the leftward angle back into a small tilt; for example, 170 becomes
            // 350, which is -10.
            angleOffset = 180;

            if ((angle > 160 && angle < 180) || (angle > -180 && angle < -140))
            {   
                float newRot = angle + angleOffset;
                Vector3 localAngles = skeleton.transform.localEulerAngles;
                skeleton.transform.localEulerAngles = new Vector3(localAngles.x, localAngles.y, newRot);
            }
        }
    }

    // Move towards the mouse.
    public virtual void ChaseMouse ()
    {
        // X
        // Move Left.
        if (toMouseDir.x < -MOVEMENT_THRESHOLD)
        {
            // Speed grows with the x part of the normalized direction, so it is at most speed.
            float newVelX = toMouseDir.x * speed;
            Vector3 localVel = rigidbody.velocity;
            rigidbody.velocity = new Vector3(newVelX, localVel.y, localVel.z);

            (skeleton.GetComponent(typeof(animManager)) as animManager).face(directions.left);
        }

        // Move right.
        else if (toMouseDir.x > MOVEMENT_THRESHOLD)
        {
            float newVelX = toMouseDir.x * speed;
            Vector3 localVel = rigidbody.velocity;
            rigidbody.velocity = new Vector3(newVelX, localVel.y, localVel.z);

            (skeleton.GetComponent(typeof(animManager)) as animManager).face(directions.right);
        }

        // Stop.
        else
        {
            // Each axis is written separately, so the other velocity components are kept.
            Vector3 localVel = rigidbody.velocity;
            rigidbody.velocity = new Vector3(0, localVel.y, localVel.z);
        }


        // Y
        // Move up or down.
        if (toMouseDir.y < -MOVEMENT_THRESHOLD || toMouseDir.y > MOVEMENT_THRESHOLD)
        {
            float newVelY = toMouseDir.y * speed;
            Vector3 localVel = rigidbody.velocity;
            rigidbody.velocity = new Vector3(localVel.x, newVelY, localVel.z);
        }

        // Stop.
        else
        {
            Vector3 localVel = rigidbody.velocity;
            rigidbody.velocity = new Vector3(localVel.x, 0, localVel.z);
        }
    }




}
