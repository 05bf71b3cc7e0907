using UnityEngine;

/// <summary>
/// Start and Update are empty, so the component has no effect.
/// </summary>
[System.Serializable]
public class UIActions : MonoBehaviour
{



//NORMAL FUNCTIONS

public virtual void Start()
{

}

public virtual void Update()
{

}












}// END   UIActions   CLASS
