/*
 * Serializable enum with three values, FADEIN as 0, FADEOUT 1 and STOP 2.
 */
using System;
[Serializable]
public enum fadeStates
{
    FADEIN = 0,
    FADEOUT = 1,
    STOP = 2,
}
