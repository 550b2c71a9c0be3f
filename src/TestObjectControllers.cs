using UnityEngine;



public class FailContactArea : MonoBehaviour {

    private BallController ball;
    private SimulationBallController sim;
    private GameController gc;

	// Use this for initialization
	void Start () { 
        // The preview ball is also a BallController, so the real ball is the one that isn't.
        foreach (BallController b in FindSceneObjectsOfType(typeof(BallController)))
            if (!(b is SimulationBallController))
                ball = b;
        sim = (SimulationBallController)FindSceneObjectsOfType(typeof(SimulationBallController))[0];
        gc = (GameController)FindSceneObjectsOfType(typeof(GameController))[0];
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// The real ball counts as a miss; the preview ball is only frozen where it is.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.transform == ball.transform)
        {
            gc.BallFinish(GameController.BallFinishType.Miss);  
        } else if (other.transform == sim.transform)
        {
            sim.FreezeSim();
        }
    }
}


public class GoalContactArea : MonoBehaviour {
    public Transform ball;
    private GameController gc;
    
    // Use this for initialization
    void Start () { 
        gc = (GameController)FindSceneObjectsOfType(typeof(GameController))[0];
    }
    
    // Update is called once per frame
    void Update () {
        
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.transform == ball)
        {
            gc.BallFinish(GameController.BallFinishType.Goal);   
        }
    }
}

public class SimGoalContactArea : MonoBehaviour {

    public SimulationBallController sim;
    private GameController gc;

	// Use this for initialization
	void Start () {
        gc = (GameController)FindSceneObjectsOfType(typeof(GameController))[0];
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Freezes the preview ball at the first contact point, which assumes the collision has at
    /// least one contact.
    /// </summary>
    public void OnCollisionEnter(Collision collision)
    {
        sim.FreezeSim(collision.contacts[0].point);
    }

    public void OnTriggerEnter(Collider other)
    {
        // Freezes in place and reports the preview finished, a separate path from the real ball's
        // goal.
        if (other == sim.collider)
        {
            sim.FreezeSim(sim.transform.position);

            gc.SimBallFinished();
        }
    }
}
