using System;
using System.Runtime.CompilerServices;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

/// <summary>
/// Moves this layer by the main camera's movement since the last frame, scaled by speed, so layers
/// with different speeds give parallax.
/// </summary>
[Serializable]
public class plxCamController : MonoBehaviour
{
    private GameObject target;

    private Vector3 targetOffset;

    private Vector3 originPos;

    private Vector3 oldPos;

    private Vector3 deltaPos;

    public bool useMaxOffsetX;

    public float maxOffsetX = 1f;

    public bool useMaxOffsetY;

    public float maxOffsetY = 1f;

    public float speed = 1f;

    public virtual void Start()
    {
        target = Camera.main.gameObject;
        // The camera's start position is the zero point, so the first frame's delta is measured
        // from where the camera began.
        targetOffset = target.transform.position;
        originPos = gameObject.transform.position;
        oldPos = new Vector3(0f, 0f, 0f);
        deltaPos = new Vector3(0f, 0f, 0f);
    }

    public virtual void Update()
    {
        if ((bool)target)
        {
            // Camera displacement since Start; its change from oldPos is this frame's motion.
            var vector = target.transform.position - targetOffset;
            // Example: camera moved 0.2 this frame with speed 0.5, so the layer moves 0.1.
            deltaPos = (vector - oldPos) * speed;
            if (!useMaxOffsetX)
            {
                var num = gameObject.transform.position.x + deltaPos.x;
                var vector2 = gameObject.transform.position;
                float num2;
                vector2.x = num2 = num;
                gameObject.transform.position = vector2;
            }
            else if (!(gameObject.transform.position.x + deltaPos.x < originPos.x + maxOffsetX))
            {
                var num3 = originPos.x + maxOffsetX;
                var vector3 = gameObject.transform.position;
                float num4;
                vector3.x = num4 = num3;
                gameObject.transform.position = vector3;
            }
            else if (!(gameObject.transform.position.x + deltaPos.x > originPos.x - maxOffsetX))
            {
                var num5 = originPos.x - maxOffsetX;
                var vector4 = gameObject.transform.position;
                float num6;
                vector4.x = num6 = num5;
                gameObject.transform.position = vector4;
            }
            else
            {
                var num7 = gameObject.transform.position.x + deltaPos.x;
                var vector5 = gameObject.transform.position;
                float num8;
                vector5.x = num8 = num7;
                gameObject.transform.position = vector5;
            }

            // Y is clamped the same way as X, independently of it.
            if (!useMaxOffsetY)
            {
                var num9 = gameObject.transform.position.y + deltaPos.y;
                var vector6 = gameObject.transform.position;
                float num10;
                vector6.y = num10 = num9;
                gameObject.transform.position = vector6;
            }
            else if (!(gameObject.transform.position.y + deltaPos.y < originPos.y + maxOffsetY))
            {
                var num11 = originPos.y + maxOffsetY;
                var vector7 = gameObject.transform.position;
                float num12;
                vector7.y = num12 = num11;
                gameObject.transform.position = vector7;
            }
            else if (!(gameObject.transform.position.y + deltaPos.y > originPos.y - maxOffsetY))
            {
                var num13 = originPos.y - maxOffsetY;
                var vector8 = gameObject.transform.position;
                float num14;
                vector8.y = num14 = num13;
                gameObject.transform.position = vector8;
            }
            else
            {
                var num15 = gameObject.transform.position.y + deltaPos.y;
                var vector9 = gameObject.transform.position;
                float num16;
                vector9.y = num16 = num15;
                gameObject.transform.position = vector9;
            }

            // Stored only after both axes are applied, so the next frame measures motion from this
            // frame's camera position.
            oldPos = vector;
        }
    }
}
