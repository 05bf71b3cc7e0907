/*
 * Serializable enum with two values, vertical as 0 and horizontal as 1.
 */
using System;
[Serializable]
public enum styles
{
    vertical = 0,
    horizontal = 1,
}
