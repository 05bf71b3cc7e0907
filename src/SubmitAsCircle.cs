/*
 * At start it gives the assigned circle object to the gameController instance and hides it. If the
 * circle or the controller is missing, it logs a warning instead.
 */
using UnityEngine;

[System.Serializable]
public class SubmitAsCircle : MonoBehaviour
{
	public GameObject	circle;
	
	private gameController	gc;
	
	
	public virtual void Start()
	{
		gc	=	gameController.Get();
		
		if (!circle)
			Debug.LogWarning( "SubmitAsCircle.Start: Circle not assigned." );
		else if (!gc)
			Debug.LogWarning( "SubmitAsCircle.Start: gc not found." );
		else
		{
			if (circle)
				gc.circle	=	circle;
			
			if (gc.circle)
				gc.circle.SetActive( false );
			
		}
	}
	
	
}// END   SubmitAsCircle   CLASS
