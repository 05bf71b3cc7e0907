/*
 * Serializable enum with two directions, right as 0 and left as 1.
 */
using System;
[Serializable]
public enum directions
{
    right = 0,
    left = 1,
}
