/*
 * On Awake, turns toward cam, then disables and hides itself.
 */
using UnityEngine;

public class InitialCameraFace : MonoBehaviour {

	public Transform cam;
	
	void Awake() {
		transform.LookAt(cam);
		this.enabled = false;
		gameObject.SetActive(false);
	}
}
