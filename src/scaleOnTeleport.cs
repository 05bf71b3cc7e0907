using System;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;

/// <summary>
/// Eases localScale toward targetScale after StartScaling, then re-enables teleporting on this
/// object.
/// </summary>
[Serializable]
public class scaleOnTeleport : MonoBehaviour
{
    private bool scaling;

    private bool scaled;

    private Vector3 targetScale = new Vector3(1f, 1f, 1f);

    private float scaleSpeed = 1f;

    public bool canScale = true;

    public bool isPlayer;

    public virtual void Update()
    {
        if (scaling)
        {
            // scaled records whether any axis still differed this frame; it is reset at the start
            // of each pass.
            scaled = false;
            if (gameObject.transform.localScale.x != targetScale.x)
            {
                var num = gMath.Distance1D(gameObject.transform.localScale.x, targetScale.x);
                // Lerp alone only approaches the target, so within 0.1 the axis is snapped exactly
                // to end the scaling.
                if (!(num < 0.1f))
                {
                    // The step is frame-rate dependent: each frame covers deltaTime * scaleSpeed
                    // of the remaining gap.
                    var num2 = Mathf.Lerp(gameObject.transform.localScale.x, targetScale.x, Time.deltaTime * scaleSpeed);
                    var vector = gameObject.transform.localScale;
                    float num3;
                    vector.x = num3 = num2;
                    gameObject.transform.localScale = vector;
                }
                else
                {
                    float x;
                    var vector2 = gameObject.transform.localScale;
                    float num4;
                    vector2.x = num4 = x = targetScale.x;
                    gameObject.transform.localScale = vector2;
                }

                if (!scaled) scaled = true;
            }

            if (gameObject.transform.localScale.y != targetScale.y)
            {
                var num5 = gMath.Distance1D(gameObject.transform.localScale.y, targetScale.y);
                if (!(num5 < 0.1f))
                {
                    var num6 = Mathf.Lerp(gameObject.transform.localScale.y, targetScale.y, Time.deltaTime * scaleSpeed);
                    var vector3 = gameObject.transform.localScale;
                    float num7;
                    vector3.y = num7 = num6;
                    gameObject.transform.localScale = vector3;
                }
                else
                {
                    float y;
                    var vector4 = gameObject.transform.localScale;
                    float num8;
                    vector4.y = num8 = y = targetScale.y;
                    gameObject.transform.localScale = vector4;
                }

                if (!scaled) scaled = true;
            }

            if (gameObject.transform.localScale.z != targetScale.z)
            {
                var num9 = gMath.Distance1D(gameObject.transform.localScale.z, targetScale.z);
                if (!(num9 < 0.1f))
                {
                    var num10 = Mathf.Lerp(gameObject.transform.localScale.z, targetScale.z,
                        Time.deltaTime * scaleSpeed);
                    var vector5 = gameObject.transform.localScale;
                    float num11;
                    vector5.z = num11 = num10;
                    gameObject.transform.localScale = vector5;
                }
                else
                {
                    float z;
                    var vector6 = gameObject.transform.localScale;
                    float num12;
                    vector6.z = num12 = z = targetScale.z;
                    gameObject.transform.localScale = vector6;
                }

                if (!scaled) scaled = true;
            }

            // A pass with no axis changed means all axes match, so scaling ends and the object may
            // scale and teleport again.
            if (!scaled)
            {
                scaling = false;
                canScale = true;
                CanBeTeleported component;
                if ((bool)(component = (CanBeTeleported)gameObject.GetComponent(typeof(CanBeTeleported))))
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
        // Zero or negative speeds are rejected and logged, leaving the previous speed in place.
        if (!(0 < speed))
            print(RuntimeServices.op_Addition(gameObject.name,
                "scaleOnTeleport.SetScaleSpeed(): ERROR: attempted to set a negative or zero speed"));
        else if (scaleSpeed != speed) scaleSpeed = speed;
    }

    public virtual void SetTargetScale(Vector3 scale)
    {
        if (scale != targetScale) targetScale = scale;
    }

    public virtual void StartScaling()
    {
        // Ignored while scaling or until the previous scaling has finished, because canScale is
        // only restored when it ends.
        if (!scaling && canScale)
        {
            scaling = true;
            canScale = false;
        }
    }
}
