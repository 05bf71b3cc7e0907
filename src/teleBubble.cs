/*
 * Only exposes a public radius, 2 by default, as data.
 */
using System;
using UnityEngine;

[Serializable]
public class teleBubble : MonoBehaviour
{
    public float radius = 2f;
}
