/*
 * Serializable enum with five states, from dead at 0 to zap at 4.
 */
using System;
[Serializable]
public enum states
{
    dead = 0,
    spawn = 1,
    idle = 2,
    active = 3,
    zap = 4,
}
