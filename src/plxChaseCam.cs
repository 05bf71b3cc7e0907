using System;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Wraps a tile by the full strip width whenever it falls more than half the strip behind or ahead
/// of the target, giving endless tiling.
/// </summary>
[Serializable]
public class plxChaseCam : MonoBehaviour
{
    public GameObject target;

    private float tileWidth;

    public int pos;

    public int numTiles = 3;

    public virtual void Awake()
    {
        // The tile's width is taken from its X scale, so the tile mesh is assumed to be one unit
        // wide.
        tileWidth = gameObject.transform.localScale.x;
        // Example: pos 2 with scale 4 places the tile at x = 8.
        float num = pos * tileWidth;
        var vector = gameObject.transform.position;
        float num2;
        vector.x = num2 = num;
        gameObject.transform.position = vector;
    }

    public virtual void Update()
    {
        if ((bool)target)
        {
            // Example: 3 tiles of width 4 give a window of ±6 around the target; a tile at x = -7
            // with the target at 0 jumps to x = 5.
            if (!(gameObject.transform.position.x >= target.transform.position.x - tileWidth * (numTiles * 0.5f)))
            {
                var num = gameObject.transform.position.x + tileWidth * numTiles;
                var vector = gameObject.transform.position;
                float num2;
                vector.x = num2 = num;
                gameObject.transform.position = vector;
            }
            else if (!(gameObject.transform.position.x <= target.transform.position.x + tileWidth * (numTiles * 0.5f)))
            {
                var num3 = gameObject.transform.position.x - tileWidth * numTiles;
                var vector2 = gameObject.transform.position;
                float num4;
                vector2.x = num4 = num3;
                gameObject.transform.position = vector2;
            }
        }
    }
}
