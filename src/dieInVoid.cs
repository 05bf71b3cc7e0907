using UnityEngine;


[System.Serializable]
public class dieInVoid : MonoBehaviour
{
     public bool isPlayer = false;
    public bool debugBehavior = false;

     public actions topAction = actions.die;
     public actions bottomAction = actions.die;
     public actions rightAction = actions.die;
     public actions leftAction = actions.die;
   
     // Use this for initialization
     public void Start() 
     { 
     
     }
   
     // Update is called once per frame
     public void Update() 
     {
         // Bottom Screen Boundry - Log and Destroy Game Object/ Bind in Place
        if (transform.position.y <= gameController.Get().BottomRightTarget.transform.position.y)
        {
            // An inclusive comparison means an object sitting exactly on the bound counts as
            // outside; with bind it keeps triggering each frame.
            if (debugBehavior) print(gameObject.name + " is out of bottom bounds.");

            switch (bottomAction)
            {
                case actions.none:
                    break;
                case actions.die:
                    DieInVoid();
                    break;
                case actions.bind:
                    BindBottom();
                    break;
                default:
                    break;
            }
        }
        // Top Screen Boundry- Log and Destroy Game Object/ Bind in Place
        else if (transform.position.y >= gameController.Get().TopLeftTarget.transform.position.y)
        {
            if (debugBehavior) print(gameObject.name + " is out of top bounds.");

            switch (topAction)
            {
                case actions.none:
                    break;
                case actions.die:
                    DieInVoid();
                    break;
                case actions.bind:
                    BindTop();
                    break;
                default:
                    break;
            }
        }
        // Right Screen Boundry- Log and Destroy Game Object/ Bind in Place
        else if (transform.position.x >= gameController.Get().BottomRightTarget.transform.position.x)
        {
            if (debugBehavior) print(gameObject.name + " is out of right bounds.");

            switch (rightAction)
            {
                case actions.none:
                    break;
                case actions.die:
                    DieInVoid();
                    break;
                case actions.bind:
                    BindRight();
                    break;
                default:
                    break;
            }
        }
        // Left Screen Boundry - Log and Destroy Game Object/ Bind in Place
        else if (transform.position.x <= gameController.Get().TopLeftTarget.transform.position.x)
        {
            if (debugBehavior) print(gameObject.name + " is out of left bounds.");

            switch (leftAction)
            {
                case actions.none:
                    break;
                case actions.die:
                    DieInVoid();
                    break;
                case actions.bind:
                    BindLeft();
                    break;
                default:
                    break;
            }
        }//end if statements
     }//end Update

     public void DieInVoid()
    {
        // The player is killed through the game controller's coroutine with shock damage rather
        // than being destroyed directly.
        if (isPlayer)
        {
            if (debugBehavior) print("Killing " + gameObject.name + " as player.");
            StartCoroutine(gameController.Get().KillPlayer(damType.shock));
            enabled = false; // one fall, one death: no more kills while the player is still out of bounds
        }
        else
        {
            if (debugBehavior) print("Killing " + gameObject.name + ".");

            Destroy(gameObject);//destroy any game object, not just the player
        }
    }

     /// <summary>
     /// Each bind keeps the other axes and snaps only the offending coordinate to the bound.
     /// </summary>
     public void BindBottom()
     {
         transform.position = new Vector3( transform.position.x, gameController.Get().BottomRightTarget.transform.position.y, transform.position.z );
     }
   
     public void BindTop()
    {
        transform.position = new Vector3( transform.position.x, gameController.Get().TopLeftTarget.transform.position.y, transform.position.z );
     }
   
     public void BindRight()
    {
        transform.position = new Vector3( gameController.Get().BottomRightTarget.transform.position.x, transform.position.y, transform.position.z );
     }
   
     public void BindLeft()
    {
        transform.position = new Vector3( gameController.Get().TopLeftTarget.transform.position.x, transform.position.y, transform.position.z );
    }
}
