/*
 * Eases the object's local scale toward a target once StartScaling is called. When done, it allows
 * scaling again and re-enables teleporting on a CanBeTeleported component. canScale blocks a new
 * run while one is active, and SetTargetScale and SetScaleSpeed can change the goal and rate
 * mid-run because Update reads them each frame.
 */
using System;
using UnityEngine;

[Serializable]
public class scaleOnTeleport : MonoBehaviour
{
    private bool scaling;

    /// <summary>
    /// Per-frame marker that at least one axis still differed from the target this frame.
    /// </summary>
    private bool scaled;

    private Vector3 targetScale = new Vector3(1f, 1f, 1f);

    private float scaleSpeed = 1f;

    public bool canScale = true;

    public bool isPlayer;

    public virtual void Update()
    {
        if (scaling)
        {
            scaled = false;
            if (gameObject.transform.localScale.x != targetScale.x)
            {
                var distance = gMath.Distance1D(gameObject.transform.localScale.x, targetScale.x);
                // Far from the target, the axis moves by Lerp with t = deltaTime * scaleSpeed; for
                // example, 0.5 toward 1 at deltaTime 0.02 and speed 1 gives 0.51. Lerp clamps t at
                // 1, so a large step lands exactly. Once Distance1D reports under 0.1 it snaps,
                // because easing alone only nears the target.
                if (!(distance < 0.1f))
                {
                    var scale = gameObject.transform.localScale;
                    scale.x = Mathf.Lerp(gameObject.transform.localScale.x, targetScale.x, Time.deltaTime * scaleSpeed);
                    gameObject.transform.localScale = scale;
                }
                else
                {
                    var scale = gameObject.transform.localScale;
                    scale.x = targetScale.x;
                    gameObject.transform.localScale = scale;
                }

                if (!scaled) scaled = true;
            }

            if (gameObject.transform.localScale.y != targetScale.y)
            {
                var distance = gMath.Distance1D(gameObject.transform.localScale.y, targetScale.y);
                if (!(distance < 0.1f))
                {
                    var scale = gameObject.transform.localScale;
                    scale.y = Mathf.Lerp(gameObject.transform.localScale.y, targetScale.y, Time.deltaTime * scaleSpeed);
                    gameObject.transform.localScale = scale;
                }
                else
                {
                    var scale = gameObject.transform.localScale;
                    scale.y = targetScale.y;
                    gameObject.transform.localScale = scale;
                }

                if (!scaled) scaled = true;
            }

            if (gameObject.transform.localScale.z != targetScale.z)
            {
                var distance = gMath.Distance1D(gameObject.transform.localScale.z, targetScale.z);
                if (!(distance < 0.1f))
                {
                    var scale = gameObject.transform.localScale;
                    scale.z = Mathf.Lerp(gameObject.transform.localScale.z, targetScale.z,
                        Time.deltaTime * scaleSpeed);
                    gameObject.transform.localScale = scale;
                }
                else
                {
                    var scale = gameObject.transform.localScale;
                    scale.z = targetScale.z;
                    gameObject.transform.localScale = scale;
                }

                if (!scaled) scaled = true;
            }

            // Finishing waits for a frame in which no axis needed a change, so it comes one frame
            // after the last snap.
            if (!scaled)
            {
                scaling = false;
                canScale = true;
                CanBeTeleported component = (CanBeTeleported)gameObject.GetComponent(typeof(CanBeTeleported));
                if (component)
                    component.SetCanBeTeleported(true);
            }
            else
            {
                scaled = false;
            }
        }
    }

    public virtual void SetScaleSpeed(float speed)
    {
        // Zero, negative and NaN speeds are rejected with a printed message, and the old speed is
        // kept.
        if (!(0 < speed))
            print(gameObject.name +
                "scaleOnTeleport.SetScaleSpeed(): ERROR: attempted to set a negative or zero speed");
        else if (scaleSpeed != speed) scaleSpeed = speed;
    }

    public virtual void SetTargetScale(Vector3 scale)
    {
        if (scale != targetScale) targetScale = scale;
    }

    public virtual void StartScaling()
    {
        // A second call while scaling is ignored; a new run can start only after Update clears
        // scaling and restores canScale.
        if (!scaling && canScale)
        {
            scaling = true;
            canScale = false;
        }
    }
}
