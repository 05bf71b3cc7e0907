/*
 * Serializable enum with three values, hide, kill and none, numbered from zero.
 */
using System;
[Serializable]
public enum AItypes
{
    hide = 0,
    kill = 1,
    none = 2,
}
