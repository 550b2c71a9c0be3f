/*
 * A preview ball built on BallController that can be frozen as kinematic, optionally at a given
 * point, and later reset back into physics.
 */
using UnityEngine;

public class SimulationBallController : BallController {
    private LineRenderer lr;

	// Use this for initialization
	void Start () {
        rigidbody.Sleep();
	}
	
    new void FixedUpdate () {
        base.FixedUpdate();
	}

    public void FreezeSim()
    {
        rigidbody.isKinematic = true;
    }

    public void FreezeSim(Vector3 pos)
    {
        rigidbody.isKinematic = true;
        
        transform.position = pos;
    }

    public void BallReset(Vector3 toPos)
    {
        transform.position = toPos;

        BallReset();
    }

    public new void BallReset()
    {
        // Physics is turned back on before the base reset; the position overload moves the ball
        // before calling this.
        rigidbody.isKinematic = false;

        base.BallReset();
    }
}
