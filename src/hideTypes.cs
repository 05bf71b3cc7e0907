/*
 * Serializable enum with four values, hide, kill, ignore and none, from zero.
 */
using System;
[Serializable]
public enum hideTypes
{
    hide = 0,
    kill = 1,
    ignore = 2,
    none = 3,
}
