using System;
/// <summary>
/// Saved fields keep the integer, so changing numbers remaps old data.
/// </summary>
[Serializable]
public enum actions
{
    none = 0,
    die = 1,
    bind = 2,
}
