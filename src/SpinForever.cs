/*
 * Spins this object forever with a looping iTween rotation and, in the main menu, spins it on a
 * random axis when clicked.
 */
using UnityEngine;

public class SpinForever : MonoBehaviour {

	public float time = 5.0f;
	public string axis = "y";
	public bool reverse;
	public int optimizeFactor = 10;
	
	public Vector2 startPos;
	public Vector2 endPos;
	
	MMController mmController;
	bool canSpin;
	
	void Start () {
		if(GameObject.Find("_MainMenuController") != null){
			canSpin = true;
			mmController = GameObject.Find("_MainMenuController").GetComponent<MMController>();
		}
		
		// iTween counts RotateBy amounts in full turns, so the defaults give 10 turns over 50
		// seconds, one every 5 seconds, before the loop repeats.
		iTween.RotateBy(gameObject, iTween.Hash(axis, reverse? -optimizeFactor : optimizeFactor, "time", time * optimizeFactor, "looptype", iTween.LoopType.loop, "easetype",iTween.EaseType.linear));
		this.enabled = false;
	}
	
	void OnMouseDown (){
		if(canSpin){
			// The integer range gives 0, 1 or 2.
			switch(Random.Range(0,3)){
				case 0:
					axis = "x";
					break;
				case 1:
					axis = "y";
					break;
				case 2:
					axis = "z";
					break;
			}
			iTween.RotateBy(gameObject, iTween.Hash(axis, reverse? -optimizeFactor : optimizeFactor, "time", time * optimizeFactor, "looptype", iTween.LoopType.loop, "easetype",iTween.EaseType.linear));
			
			mmController.RotateCircle();
		}
	}
}
