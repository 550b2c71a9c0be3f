/*
 * Replay camera rig that starts disabled. Each LateUpdate moves its parent anchor onto the ball
 * and turns it toward lookAtObject.
 */
using UnityEngine;

public class ReplayCam : MonoBehaviour
{
  public GameController gc;
  
  protected Vector3 offset;
  protected Transform ball;
  
  public Camera mainCam;
  
  private Transform anchor;
  public Transform lookAtObject;

	void Start ()
  {
    anchor = transform.parent;
    camera.enabled = false;
    ball = gc.ball.transform;
    offset = transform.position - ball.position;
	}
	
  void LateUpdate() {
    anchor.position = ball.position;
    anchor.LookAt(lookAtObject);
  }
}
