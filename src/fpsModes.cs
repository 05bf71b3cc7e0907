/*
 * Serializable enum with four values, from AUTO at 0 to ONETWENTY at 3.
 */
using System;
[Serializable]
public enum fpsModes
{
    AUTO = 0,
    THIRTY = 1,
    SIXTY = 2,
    ONETWENTY = 3,
}
