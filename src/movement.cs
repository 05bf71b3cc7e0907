/*
 * Serializable enum with five values, from none at 0 to diagonal2 at 4.
 */
using System;
[Serializable]
public enum movement
{
    none = 0,
    horizontal = 1,
    vertical = 2,
    diagonal1 = 3,
    diagonal2 = 4,
}
