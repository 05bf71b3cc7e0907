/*
 * On entering a trigger whose tag is listed, pushes the player into a wall slide. It picks a move
 * vector based on whether horizontal input is held, points its x away from the wall and scales it
 * by wallSlideForce.
 */
using UnityEngine;

[System.Serializable]
public class wallCollision : MonoBehaviour{
	public string[] includedTags;
	public string InputAxis = "Horizontal";

	private float input;
	public GameObject player;
	public Vector3 move = new Vector3(0,0,0);
	public Vector3 direction = new Vector3(0,0,0);
	public float wallSlideForce;
	public string wallslideAnim = "Idle";

	// Use this for initialization
	public void Start () {
	
	}
	
	// Update is called once per frame
	public void Update () {
	
		input = Input.GetAxis (InputAxis);
	
	}

	public void OnTriggerEnter (Collider other) {
		if(includedTags.Length > 0){
			foreach(string tagged in includedTags){
				if(tagged == other.gameObject.tag){		
					direction = player.transform.position - other.gameObject.transform.position;

					if (input > 0f || input < 0f)
					{
						move.x = -.1f;
						move.y = -2f;
					}
					else
					{
						move.x = -.3f;
						move.y = -1f;

					}
					
					// The x sign follows the player's side of the wall: with input held and the
					// player to the right, move is (0.1,-2,0), and times a force of 5 that gives
					// (0.5,-10,0).
					if(direction.x > 0)
						move.x = -move.x;
					
					gCommon.playAnim( player, wallslideAnim );

					player.rigidbody.velocity = move * wallSlideForce;
				}			
			}
		}
	}
}
