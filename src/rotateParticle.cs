/*
 * Spins the object about its local z axis in fixed steps. Start derives the step size and
 * interval, then an endless coroutine applies one step per interval while the rotate flag is set.
 * The public Start, Stop and Toggle methods only flip that flag, so the coroutine keeps ticking
 * either way.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class rotateParticle : MonoBehaviour
{
    [NonSerialized]
    public bool rotate;

    public bool rotateCounterClockwise;

    public float rotationPerSecond = 360f;

    private float rotationPerIncrement;

    public int incrementsPerSecond = 20;

    private float timePerIncrement;

    public virtual void Start()
    {
        // Non-positive rates are forced to 1 so the divisions below stay finite and positive.
        if (0 >= incrementsPerSecond) incrementsPerSecond = 1;
        if (!(0 < rotationPerSecond)) rotationPerSecond = 1;
        timePerIncrement = 1f / incrementsPerSecond;
        // With the defaults, 20 steps a second come 0.05 s apart and turn 360 / 20 = 18 degrees
        // each; later edits to these fields are not picked up.
        rotationPerIncrement = rotationPerSecond / incrementsPerSecond;
        rotate = true;
        StartCoroutine(StartRotationCoroutine());
    }

    public virtual IEnumerator StartRotationCoroutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(timePerIncrement);
            RotationUpdate();
        }
    }

    public virtual void RotationUpdate()
    {
        if (rotate)
        {
            if (rotateCounterClockwise)
            {
                var localEulerAngles = gameObject.transform.localEulerAngles;
                localEulerAngles.z = gameObject.transform.localEulerAngles.z + rotationPerIncrement;
                gameObject.transform.localEulerAngles = localEulerAngles;
            }
            else
            {
                var localEulerAngles = gameObject.transform.localEulerAngles;
                localEulerAngles.z = gameObject.transform.localEulerAngles.z - rotationPerIncrement;
                gameObject.transform.localEulerAngles = localEulerAngles;
            }
        }
    }

    public virtual void StartRotation()
    {
        rotate = true;
    }

    public virtual void StopRotation()
    {
        rotate = false;
    }

    public virtual void ToggleRotation()
    {
        rotate = !rotate;
    }
}
