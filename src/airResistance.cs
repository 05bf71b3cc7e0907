/*
 * Damps the rigidbody's horizontal and vertical velocity by a fixed fraction every frame. This
 * only happens while neither the onGround nor the onLadder component on the same object reports
 * contact.
 */
using UnityEngine;

[System.Serializable]
public class airResistance : MonoBehaviour
{
    public float resistanceX;

    public float resistanceY;
	
	public airResistance()
{
	resistanceX = 0.025f;
	resistanceY = 0.025f;
}

    public virtual void Start()
{
	resistanceX = gMath.RangeF( resistanceX, 0, 1);
	resistanceY = gMath.RangeF( resistanceY, 0, 1);
}



    public virtual void Update()
{
	if (!OnGround()){
			if (0 != resistanceX){
				Vector3 velocity = gameObject.rigidbody.velocity;
				// With the default 0.025, an x velocity of 10 becomes 9.75 after one frame and
				// about 9.51 after two.
				velocity.x = gameObject.rigidbody.velocity.x * (1 - resistanceX);
				gameObject.rigidbody.velocity = velocity;
			}
			
			if (0 != resistanceY){
				Vector3 velocity = gameObject.rigidbody.velocity;
				velocity.y = gameObject.rigidbody.velocity.y * (1 - resistanceY);
				gameObject.rigidbody.velocity = velocity;
			}
		}
}

    public virtual bool OnGround()
{
	// Needs both onGround and onLadder components on this object, since both casts are
	// dereferenced directly.
	return ( ((onGround) gameObject.GetComponent(typeof(onGround))).hi == true || ((onLadder) gameObject.GetComponent(typeof(onLadder))).hj == true ) ? true : false;
}
}
