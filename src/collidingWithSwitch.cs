/*
 * Holds one public switch GameObject reference and has no behaviour of its own.
 */
using UnityEngine;

[System.Serializable]
public class collidingWithSwitch : MonoBehaviour   
{
    public GameObject collidedSwitch;
}
