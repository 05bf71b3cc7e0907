/*
 * Each OnClick flips Screen.fullScreen between fullscreen and windowed, and Start is empty.
 */
using UnityEngine;

[System.Serializable]
public class actButtonVideoFullscreen : MonoBehaviour
{



public virtual void Start()
{

}

public virtual void OnClick()
{
	Screen.fullScreen = !Screen.fullScreen;
}








}// END   actButtonVideoFullscreen   CLASS
