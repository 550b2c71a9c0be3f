/*
 * Menu button that, when clicked while the menu accepts input, calls the MMController method named
 * by methodName through Invoke and plays the click sound.
 */
using UnityEngine;

public class MMButton : MonoBehaviour {

    public string methodName;
    public static MMController control;

    private float initialX;

	// Use this for initialization
	void Start () {
        control = FindSceneObjectsOfType(typeof(MMController))[0] as MMController;
        initialX = transform.localPosition.x;
	}
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Restores the x recorded in Start; RollOut's tween names Reset as its oncomplete on the moved
    /// object.
    /// </summary>
    void Reset()
    {
        transform.localPosition = new Vector3(initialX, transform.localPosition.y, transform.localPosition.z);
    }

    void OnMouseDown()
    {
        if (control.readyForInput)
        {
            control.Invoke(methodName, 0);
            control.clickSound.Play ();
        }
    }
}
