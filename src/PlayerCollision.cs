/*
 * Component with one public, serializable playerObject reference and no methods.
 */
using UnityEngine;

[System.Serializable()]
public class PlayerCollision : MonoBehaviour 
{
	public GameObject playerObject;
}
