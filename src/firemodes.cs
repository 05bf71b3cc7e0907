/*
 * Serializable enum with five values, from none at 0 to laser at 4.
 */
using System;
[Serializable]
public enum firemodes
{
    none = 0,
    teleporter = 1,
    scout = 2,
    robot = 3,
    laser = 4,
}
