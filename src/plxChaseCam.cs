/*
 * Treats this object as one of numTiles tiles, each as wide as its localScale.x. Whenever it falls
 * more than half the tile span behind or ahead of the target on x, it jumps a whole span the other
 * way.
 */
using System;
using UnityEngine;

[Serializable]
public class plxChaseCam : MonoBehaviour
{
    public GameObject target;

    private float tileWidth;

    public int pos;

    public int numTiles = 3;

    public virtual void Awake()
    {
        tileWidth = gameObject.transform.localScale.x;
        var position = gameObject.transform.position;
        position.x = pos * tileWidth;
        gameObject.transform.position = position;
    }

    public virtual void Update()
    {
        if (target)
        {
            // For example, with width 10 and 3 tiles the half span is 15; with the target at 20
            // and the tile at 0, 0 is under 5, so the tile moves to 30. At most one jump happens
            // per frame.
            if (!(gameObject.transform.position.x >= target.transform.position.x - tileWidth * (numTiles * 0.5f)))
            {
                var position = gameObject.transform.position;
                position.x = gameObject.transform.position.x + tileWidth * numTiles;
                gameObject.transform.position = position;
            }
            else if (!(gameObject.transform.position.x <= target.transform.position.x + tileWidth * (numTiles * 0.5f)))
            {
                var position = gameObject.transform.position;
                position.x = gameObject.transform.position.x - tileWidth * numTiles;
                gameObject.transform.position = position;
            }
        }
    }
}
