/*
 * Empty component that declares no fields or methods of its own.
 */
using UnityEngine;

[System.Serializable]
public class SoundVolume : MonoBehaviour
{
}
