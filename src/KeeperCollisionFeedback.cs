/*
 * Reports ball contact with a keeper body part. A trigger hit catches the ball: it is parented to
 * stickLoc, frozen and reported as a stuck save. A solid hit is reported as a deflection and the
 * ball is sent Brake.
 */
using UnityEngine;

public class KeeperCollisionFeedback : MonoBehaviour
{
  public KeeperController keeper;
  public bool stick = false;
  public Transform stickLoc;
  
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
  
  public void OnTriggerEnter(Collider other)
  {
    if( other.transform == keeper.ball )
    {
      keeper.ball.parent = stickLoc.transform;
      keeper.ball.localScale = new Vector3(0.6631258f,0.6631258f,0.6631258f);
      keeper.ball.rigidbody.isKinematic = true;
      keeper.ball.localPosition = Vector3.zero;
      keeper.Collided(true);
      // The held ball's collider is turned off after Collided so it raises no further contacts.
      keeper.ball.collider.enabled = false;
    }
  }
  public void OnCollisionEnter(Collision collision)
  {
    if( collision.transform == keeper.ball )
    {
      keeper.Collided(false);
      keeper.ball.SendMessage("Brake");
    }
  }
}
