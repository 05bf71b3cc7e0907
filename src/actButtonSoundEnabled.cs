/*
 * Its onClick handler has an empty body, so clicking changes nothing.
 */
using UnityEngine;

[System.Serializable]
public class actButtonSoundEnabled : MonoBehaviour
{



public virtual void onClick()
{
	
}








}// END   actButtonSoundEnabled   CLASS
