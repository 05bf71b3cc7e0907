/*
 * When a collider whose tag is in validTags enters, the revCamera zooms to desiredZoom. If
 * restoreOldZoomOnExit is set, it zooms back to the stored zoom when that collider leaves. With
 * fireOnce, the entry zoom happens only once, but the restore still runs on every matching exit.
 */
using UnityEngine;

[System.Serializable]
public class triggerCameraZoom : MonoBehaviour
{
	revCamera cam;
	public bool restoreOldZoomOnExit;
	public bool fireOnce = true;
	bool fired;
	public float desiredZoom = 100;
	float storedZoom;
	public string[] validTags;
	
	void Start()
	{
		cam = revCamera.Get();
		if(null == cam)
		{
			Debug.Log( gameObject.name + ".triggerCameraZoom.Start(): error:  no camera was found... destroying.");
			Destroy(gameObject);
		}			
	}
	
	void OnTriggerEnter( Collider other)
	{		
		foreach( string s in validTags)
		{
			if(other.gameObject.tag == s)
				OnEnter();
		}
	}
	
	public virtual void OnEnter()
	{
		if(!fired)
		if(cam)
		{
			if(restoreOldZoomOnExit)
				storedZoom = cam.zoom;
			
			Zoom( desiredZoom);
			
			if(fireOnce)
				fired = true;
		}
	}
	
	void OnTriggerExit( Collider other)
	{
		foreach( string s in validTags)
		{
			if(other.gameObject.tag == s)
				OnExit();
		}
	}

	public virtual void OnExit()
	{
		if(restoreOldZoomOnExit)
		if(cam)
			Zoom( storedZoom);
	}
	
	public virtual void Zoom( float z)
	{
		cam.StartZoom( z);
	}
}
