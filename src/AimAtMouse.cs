using UnityEngine;
using SmoothMoves;

/// <summary>
/// Rotates two skeleton bones to point at the mouse, clamped by the fireProjectile aim limits and
/// corrected for ground slope.
/// </summary>
public class AimAtMouse : MonoBehaviour
{
    public BoneAnimation skeleton;              // If we have a skeleton script to rotate.
    
    public string rotatorJointName1 = string.Empty;
    public Transform rotatorJoint1;             // The shoulder joint to use for aiming at the mouse.
    /// <summary>
    /// The rest z rotation, captured in Start and added to every computed angle.
    /// </summary>
    public float offset1;                       // When rotating the bone, the two angles align best if you add the current z orientation of the transform.
    public float angle1;                        // The angle between the mouse and shoulder joint.
    
    public string rotatorJointName2 = string.Empty;
    public Transform rotatorJoint2;             // The shoulder joint to use for aiming at the mouse.
    public float angle2;                        // The angle between the mouse and shoulder joint.
    public float offset2;
    
    public bool on = true;                      // If rotation is on or off.
    public bool disabled;

    /// <summary>
    /// Only the sign of skeletonTransform's x scale decides this. Zero scale counts as left.
    /// </summary>
    public int dir;                             // 0 is right, 1 is left.
    public Transform skeletonTransform;
    public float groundSlope;                   // Used to adjust rotation of the angle we should aim at so it doesn't look like we're falling over when on a slope.

    // Use this for initialization
    public virtual void Start()
    {
        if (skeletonTransform)
        {
            if (0 < skeletonTransform.localScale.x) 
                dir = 0;
            else if (0 > skeletonTransform.localScale.x)
                dir = 1;
            else
                dir = 1;
        }

        // Without both bone names, the joints and offsets are never set up, yet Update still uses
        // the joints while on is true.
        if (rotatorJointName1 == string.Empty)
            return;
        if (rotatorJointName2 == string.Empty)
            return;

        // Set before the joints are looked up. A null skeleton or a missing bone throws here.
        angle2 = angle1 = 0;

        rotatorJoint1 = skeleton.GetBoneTransform(rotatorJointName1);
        offset1 = 0 + rotatorJoint1.localEulerAngles.z;

        rotatorJoint2 = skeleton.GetBoneTransform(rotatorJointName2);
        offset2 = 0 + rotatorJoint2.localEulerAngles.z;
    }

    // Update is called once per frame
    public virtual void Update()
    {
        // If the game isn't paused...
        if (Time.timeScale == 0)
            return;

        // If the level is over, stop.
        if (gameController.Get() && gameController.Get().goalHit)
            return;
        
        // Read before the pause check, so the slope stays current even while aiming is skipped.
        groundSlope = transform.localEulerAngles.z;

        if (gameController.Get() && gameController.Get().IsGamePaused())
            return;

        // If we are on, rotate to the mouse.
        if (on)
        {
            // Compute the angles for the bones based on the positional relationship between them and the mouse.
            angle1 = gMath.GetAngle2D(rotatorJoint1.position, mouseMovement.Get().GetPos3D());
            angle2 = gMath.GetAngle2D(rotatorJoint2.position, mouseMovement.Get().GetPos3D());

            if (skeletonTransform)
            {
                if (0 < skeletonTransform.localScale.x) 
                    dir = 0;
                else if (0 > skeletonTransform.localScale.x)
                    dir = 1;
                else
                    dir = 1;
            }

            // To the left...
            if (dir == 1)
            {
                // If we're aiming more than a certain direction up, stop.
                if (angle1 > 0 && angle1 < 180 - (GetComponent(typeof(fireProjectile)) as fireProjectile).maxAngle)
                    angle1 = 180 - (GetComponent(typeof(fireProjectile)) as fireProjectile).maxAngle;
                // Or down...
                else if (angle1 < 0 && angle1 > -180 + (GetComponent(typeof(fireProjectile)) as fireProjectile).minAngle)
                    angle1 = -180 + (GetComponent(typeof(fireProjectile)) as fireProjectile).minAngle;

                // If we're aiming more than a certain direction up, stop.
                if (angle2 > 0 && angle2 < 180 - (GetComponent(typeof(fireProjectile)) as fireProjectile).maxAngle)
                    angle2 = 180 - (GetComponent(typeof(fireProjectile)) as fireProjectile).maxAngle;
                // Or down...
                else if (angle2 < 0 && angle2 > -180 + (GetComponent(typeof(fireProjectile)) as fireProjectile).minAngle)
                    angle2 = -180 + (GetComponent(typeof(fireProjectile)) as fireProjectile).minAngle;

                // The slope is subtracted after clamping, so on a slope the final angle can go
                // past the limits.
                if (groundSlope != 0)
                {
                    angle1 -= groundSlope;
                    angle2 -= groundSlope;
                }

                // Rotate the joint by the first angle.
                float newAngle = (180 - angle1) + offset1;
                Vector3 localAngles = rotatorJoint1.localEulerAngles;
                rotatorJoint1.localEulerAngles = new Vector3(localAngles.x, localAngles.y, newAngle);

                // Rotate the joint by the second angle.
                float newAngle2 = (180 - angle2) + offset2;
                Vector3 localAngles2 = rotatorJoint2.localEulerAngles;
                rotatorJoint2.localEulerAngles = new Vector3(localAngles2.x, localAngles2.y, newAngle2);
                
            }

            // To the right...
            else
            {
                // If we're aiming more than a certain direction up, stop.
                if (angle1 > (GetComponent(typeof(fireProjectile)) as fireProjectile).maxAngle)
                    angle1 = (GetComponent(typeof(fireProjectile)) as fireProjectile).maxAngle;
                // Or down...
                else if (angle1 < -(GetComponent(typeof(fireProjectile)) as fireProjectile).minAngle)
                    angle1 = -(GetComponent(typeof(fireProjectile)) as fireProjectile).minAngle;

                // If we're aiming more than a certain direction up, stop.
                if (angle2 > (GetComponent(typeof(fireProjectile)) as fireProjectile).maxAngle)
                    angle2 = (GetComponent(typeof(fireProjectile)) as fireProjectile).maxAngle;
                // Or down...
                else if (angle2 < -(GetComponent(typeof(fireProjectile)) as fireProjectile).minAngle)
                    angle2= -(GetComponent(typeof(fireProjectile)) as fireProjectile).minAngle;

                if (groundSlope != 0)
                {
                    angle1 -= groundSlope;
                    angle2 -= groundSlope;
                }

                // Rotate the joint by the first angle.
                float newAngle = angle1 + offset1;
                Vector3 localAngles = rotatorJoint1.localEulerAngles;
                rotatorJoint1.localEulerAngles = new Vector3(localAngles.x, localAngles.y, newAngle);

                // Rotate the joint by the second angle.
                float newAngle2 = angle2 + offset2;
                Vector3 localAngles2 = rotatorJoint2.localEulerAngles;
                rotatorJoint2.localEulerAngles = new Vector3(localAngles2.x, localAngles2.y, newAngle2);
                
            }
        }

        
        // Turns aiming off once on is cleared from outside, so the angles get zeroed and disabled
        // is set.
        if (!on && !disabled)
            Toggle(false);
    }

    // Turn aiming on or off.
    public virtual void Toggle(bool b)
    {
        // Turning off only has effect when aiming is on, and turning on only when it is off, so
        // repeated calls do nothing.
        if (!b)
        {
            if (on)
            {
                angle2 = angle1 = 0; disabled = true;
                on = false;
            }
        }
        else if (b == true && on == false)
        {
            on = true; disabled = false;
        }
    }

}
