/*
 * Serializable enum with three states, dead as 0, idle 1 and active 2.
 */
using System;
[Serializable]
public enum depr_states
{
    dead = 0,
    idle = 1,
    active = 2,
}
