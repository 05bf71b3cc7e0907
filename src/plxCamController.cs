/*
 * Moves this object by the main camera's per-frame movement times speed, optionally clamping x and
 * y to within maxOffset of where the object started. Start captures the camera's and the object's
 * starting positions. Update then subtracts last frame's camera displacement from the current one
 * to get each step.
 */
using System;
using UnityEngine;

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
        // The camera's start position is the zero point for all later displacement.
        targetOffset = target.transform.position;
        originPos = gameObject.transform.position;
        oldPos = new Vector3(0f, 0f, 0f);
        deltaPos = new Vector3(0f, 0f, 0f);
    }

    public virtual void Update()
    {
        if (target)
        {
            var cameraDisplacement = target.transform.position - targetOffset;
            // The difference of displacements is this frame's camera motion. For example,
            // displacement growing from x 2 to 2.5 with speed 0.5 gives deltaPos.x 0.25. The z
            // part is never applied.
            deltaPos = (cameraDisplacement - oldPos) * speed;
            if (!useMaxOffsetX)
            {
                var position = gameObject.transform.position;
                position.x = gameObject.transform.position.x + deltaPos.x;
                gameObject.transform.position = position;
            }
            else if (!(gameObject.transform.position.x + deltaPos.x < originPos.x + maxOffsetX))
            {
                var position = gameObject.transform.position;
                position.x = originPos.x + maxOffsetX;
                gameObject.transform.position = position;
            }
            else if (!(gameObject.transform.position.x + deltaPos.x > originPos.x - maxOffsetX))
            {
                var position = gameObject.transform.position;
                position.x = originPos.x - maxOffsetX;
                gameObject.transform.position = position;
            }
            else
            {
                var position = gameObject.transform.position;
                position.x = gameObject.transform.position.x + deltaPos.x;
                gameObject.transform.position = position;
            }

            if (!useMaxOffsetY)
            {
                var position = gameObject.transform.position;
                position.y = gameObject.transform.position.y + deltaPos.y;
                gameObject.transform.position = position;
            }
            else if (!(gameObject.transform.position.y + deltaPos.y < originPos.y + maxOffsetY))
            {
                var position = gameObject.transform.position;
                position.y = originPos.y + maxOffsetY;
                gameObject.transform.position = position;
            }
            else if (!(gameObject.transform.position.y + deltaPos.y > originPos.y - maxOffsetY))
            {
                var position = gameObject.transform.position;
                position.y = originPos.y - maxOffsetY;
                gameObject.transform.position = position;
            }
            else
            {
                var position = gameObject.transform.position;
                position.y = gameObject.transform.position.y + deltaPos.y;
                gameObject.transform.position = position;
            }

            // Stored only after both axes have moved, so the next frame's delta counts just the
            // new camera motion; without it, movement would compound.
            oldPos = cameraDisplacement;
        }
    }
}
