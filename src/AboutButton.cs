/*
 * Returns to the MainMenu scene through the attached SceneFade when Escape is pressed or the
 * object is clicked.
 */
using UnityEngine;

public class AboutButton : MonoBehaviour {

    SceneFade fader;

	void Start () {
        fader = GetComponent<SceneFade>();
	}
	

	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            fader.FadeOutAndLoad("MainMenu");
        }
	}
    void OnMouseDown()
    {
        fader.FadeOutAndLoad("MainMenu");
    }
}
