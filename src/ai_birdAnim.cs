/*
 * Plays a bird's idle and death animations and removes it on certain collisions. Update starts the
 * idle animation once animManager is idle, then watches healthManager. At zero health, OnKill only
 * sets dead on the first frame; on the next it enables gravity, pushes the body along negative x
 * and plays the death animation.
 */
using UnityEngine;

[System.Serializable]
public class ai_birdAnim : MonoBehaviour {

	bool init;
	public bool	dead;
	bool isDead;

	public string idleAnimName = "Fly";
	public string deathAnimName = "Die";
	
	public float killForce = 100f;
	
	private float maxCollisionForce = 50f;	

	void Update ()
	{
		if(!init)
		{
			if(gameObject.GetComponent(typeof(animManager)))
			{
				if(!((animManager)gameObject.GetComponent(typeof(animManager))).IsPlaying ())
				{
					Initialize();
				}
			}
			else
			{
				return;
			}
		}
		
		// Checked even before the idle animation starts, as long as animManager exists.
		if(((healthManager)gameObject.GetComponent(typeof(healthManager))).CurrentHealth == 0)
		{
			OnKill();
		}

	}

	public void Initialize ()
	{
		if(gameObject.GetComponent(typeof(animManager)))
		{
			((animManager)gameObject.GetComponent(typeof(animManager))).playAnim(idleAnimName);
		}
		else
		{
			return;
		}
		
		init = true;
	}
	
	public void Kill ()
	{
	    dead = true;
	}

	public void OnCollisionEnter (Collision other) 
	{
		// In this class only OnKill enables gravity, so Terrain and untagged contacts destroy only
		// a falling bird; other tags never do.
		if(other.gameObject.tag != "Untagged")
		{
			if(other.gameObject.tag == "Terrain")
			{
				if(gameObject.rigidbody.useGravity == true)
				{
					death();
				}
			}
			else if(other.gameObject.tag == "Player")
			{
		        // Touching the player lifts the bird by adding 20 to its vertical velocity.
		        Vector3 vel = gameObject.rigidbody.velocity;
		        vel.y = gameObject.rigidbody.velocity.y + 20;
		        gameObject.rigidbody.velocity = vel;
			}
				
			return;
		}
		
		if(gameObject.rigidbody.useGravity == true)
		{
			death ();
		}
	}

    public void death ()
    {
        Destroy (gameObject);
    }

	public void OnKill ()
	{
		if(dead == false)
		{
			Kill ();
		}
		else
		{
			if(gameObject.rigidbody)
			{
				gameObject.rigidbody.useGravity = true;
				gameObject.rigidbody.AddForce(new Vector3(-0.2F, 0, 0)*killForce);
			}
			else
			{
				return;
			}
			if(gameObject.GetComponent(typeof(animManager)))
			{
				((animManager)gameObject.GetComponent(typeof(animManager))).playAnim(deathAnimName);
			}
			else
			{
				return;
			}
			isDead = true;
		}
	}

}
