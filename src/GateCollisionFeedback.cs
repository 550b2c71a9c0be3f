using UnityEngine;

public class GateCollisionFeedback : MonoBehaviour
{
	private GameController gc;
	public Transform ball;

	void Awake()
	{
		// Takes the first GameController in the scene, which assumes there is exactly one.
		gc = FindSceneObjectsOfType(typeof(GameController))[0] as GameController;
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	void OnCollisionEnter(Collision collision)
	{
    // Only the match ball triggers the sound, not other bodies touching the goal frame.
    if( collision.transform == ball ) {
		  gc.ballGateSound.Play();
    }
	}
}
