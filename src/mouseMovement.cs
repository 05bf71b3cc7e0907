/*
 * Keeps this object on the on-screen cursor in world space and, when gamepad input is on in the
 * settings, moves the cursor itself with the sticks. Update reads the two joystick axes through
 * cInput, scales them by the threshold settings times 100, flips them if inversion is set and
 * stores the result in input. It then places the transform at the cursor's world point, held on
 * the z plane recorded in Start. LateUpdate then shifts the cursor through ProMouse by input
 * pixels. The object therefore tracks the cursor as it stood before that frame's stick shift.
 */
using System;
using UnityEngine;

[Serializable]
public class mouseMovement : MonoBehaviour
{
	public bool				useGamepad = true;
	
	//input axis vars
	private float				inputX;
	private float				inputY;
	public string				InputAxisJoyX = "Joy Mouse X";
	private float				inputjX;
	public string				InputAxisJoyY = "Joy Mouse Y";
	private float				inputjY;

	private Vector3 input;
	private Vector3 offset;
	/// <summary>
	/// Cursor shift in pixels for this frame, taken from the sticks and copied into input before
	/// LateUpdate applies it.
	/// </summary>
	private Vector3 joyOffset;

	[NonSerialized]
	public static mouseMovement _instance;
	
	private float				screenLeft;
	private float				screenRight;
	private float				screenTop;
	private float				screenBottom;

	private revCamera		rc;
	private Vector3			rcp;
	private float			zLayer;


	public void  Awake (){
		_instance = this;
	}

	// Initialization
	public void  Start (){
		rc = revCamera.Get();

		// The starting z becomes the fixed depth that Update holds the object at.
		zLayer = transform.position.z;

		//Hide all the child objs by default.
		foreach (Transform child in transform){
			child.gameObject.SetActive(false);
		}
	}

	public static mouseMovement Get (){
		if (!_instance){
			return null;
		}
		return _instance;
	}

	public void  Update (){
		if(GameData.Get().settings.input.useGamepad){
			
			//horizontal input
			inputjX = cInput.GetAxis(this.InputAxisJoyX);
			
			// A zero reading resets the offset; this method applies no dead zone, so any nonzero
			// reading moves the cursor.
			if (inputjX != 0){
				if (GameData.Get().settings.input.invertJoyX == false){
					// With axis 0.5 and inputJoyThresholdH 0.1, the shift is 0.5 × (0.1 × 100) = 5
					// pixels; if invertJoyX is set, it is -5.
					joyOffset.x = inputjX * (GameData.Get().settings.input.inputJoyThresholdH * 100);
				}
				else{
					joyOffset.x = -inputjX * (GameData.Get().settings.input.inputJoyThresholdH * 100);
				}
			}
			else{
				joyOffset.x = 0;
			}
			
			//vertical input
			inputjY = cInput.GetAxis(this.InputAxisJoyY);
			
			if (inputjY != 0){
				if (GameData.Get().settings.input.invertJoyY == false){
					joyOffset.y = inputjY * (GameData.Get().settings.input.inputJoyThresholdV * 100);
				}
				else{
					joyOffset.y = -inputjY * (GameData.Get().settings.input.inputJoyThresholdV * 100);
				}
			}
			else{
				joyOffset.y = 0;
			}
		}
		else{
			// With the gamepad off, a stick left deflected no longer moves the cursor.
			joyOffset = Vector3.zero;
		}
		
		//final input
		input.x = joyOffset.x;
		input.y = joyOffset.y;

		// follow the cursor in world space
		transform.position = Camera.mainCamera.ScreenToWorldPoint(ProMouse.Instance.GetLocalMousePosition());

		// remain on same plane
		Vector3 position = transform.position;
		position.z = zLayer;
		transform.position = position;
	}

	public void  LateUpdate (){

		// Each new coordinate is cut to an int, so fractions are lost, e.g. 100 + 0.7 gives 100;
		// the three branches differ only in which axes get the shift.
		if (input.x != 0 || input.y != 0){
			if (input.y != 0 && input.x != 0){
				ProMouse.Instance.SetCursorPosition(((int)(ProMouse.Instance.GetLocalMousePosition().x + input.x)), ((int)(ProMouse.Instance.GetLocalMousePosition().y + input.y)));
			}
			else if (input.x != 0){
				ProMouse.Instance.SetCursorPosition(((int)(ProMouse.Instance.GetLocalMousePosition().x + input.x)), ((int)(ProMouse.Instance.GetLocalMousePosition().y)));
			}
			else if (input.y != 0){
				ProMouse.Instance.SetCursorPosition(((int)(ProMouse.Instance.GetLocalMousePosition().x)), ((int)(ProMouse.Instance.GetLocalMousePosition().y + input.y)));
			}
		}
	}

	public float GetX (){
		return transform.position.x;
	}
	public float GetY (){
		return transform.position.y;
	}
	public Vector2 GetPos2D (){
		return new Vector2(transform.position.x, transform.position.y);
	}
	/// <summary>
	/// Sets z to 0 here, while the transform itself stays at zLayer.
	/// </summary>
	public Vector3 GetPos3D (){
		return new Vector3(transform.position.x, transform.position.y, 0);
	}
}
