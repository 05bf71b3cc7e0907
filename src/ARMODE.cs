/*
 * Serializable enum with two values, STANDARD as 0 and WIDESCREEN as 1.
 */
using System;
[Serializable]
public enum ARMODE
{
    STANDARD = 0,
    WIDESCREEN = 1,
}
