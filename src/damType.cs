/*
 * Serializable enum with five values, from none at 0 to physical at 4.
 */
using System;
[Serializable]
public enum damType
{
    none = 0,
    shock = 1,
    fire = 2,
    zombie = 3,
    physical = 4,
}
