/*
 * Attaches this object to a target, found by tag when none is assigned. It snaps onto the target,
 * becomes its child, then registers itself as gameController's plxFollowPlayer.
 */
using System;
using UnityEngine;

[Serializable]
public class plxFollowObject : MonoBehaviour
{
    public string targetTag = "Player";

    public GameObject target;

    public virtual void Start()
    {
        if (!target) target = GameObject.FindWithTag(targetTag);
    }

    public virtual void Update()
    {
        if (target)
        {
            if (gameObject.transform.parent != target.transform)
            {
                if (gameObject.transform.position != target.transform.position)
                    gameObject.transform.position = target.transform.position;
                gameObject.transform.parent = target.transform;
                if (gameController.Get().plxFollowPlayer != gameObject)
                    gameController.Get().plxFollowPlayer = gameObject;
            }
        }
        else
        {
            // While no target exists, the tag search repeats every frame until one is found.
            target = GameObject.FindWithTag(targetTag);
        }
    }
}
