/*
 * When the mouse is over this object, it becomes NGUI's selected object unless it has a collider
 * whose GameObject is inactive. UpdateHoverColor, while the object isn't selected, uses the same
 * collider rule to choose whether an attached UIButton looks highlighted.
 */
using UnityEngine;

[System.Serializable]
public class OnHoverSelectNGUI : MonoBehaviour
{
	
	// FUNCTIONS
	
	public virtual void OnMouseOver()
	{
		if (!this.collider)
			HoverObject();
		else if (this.collider.gameObject.activeSelf)
			HoverObject();
	}
	
	public virtual void HoverObject()
	{
		if (UICamera.selectedObject != gameObject)
			UICamera.selectedObject = gameObject;
	}
	
	public virtual void UpdateHoverColor()
	{
		if (UICamera.selectedObject != gameObject)
			if (!this.collider)
				UpdateColor( true );
			else if (this.collider.gameObject.activeSelf)
				UpdateColor( true );
			else
				UpdateColor( false );
	}
	
	public virtual void UpdateColor( bool highlighted )
	{
		// If there is no UIButton on this object, nothing happens.
		if (((UIButton)gameObject.GetComponent(typeof(UIButton))))
			((UIButton)gameObject.GetComponent(typeof(UIButton))).UpdateColor( highlighted, false );
	}
	
	
	
}// END   OnHoverSelectNGUI   CLASS
