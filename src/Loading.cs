using UnityEngine;

/// <summary>
/// Loading splash of the main menu. On the program's first start it counts the launch, shows for
/// showTime seconds, then lets the menu roll in; later visits to the menu skip it.
/// </summary>
public class Loading : MonoBehaviour {

	public static bool gameStarted = false;

	public float showTime = 1.0f;

	void Start () {
		if (gameStarted) {
			gameObject.SetActive(false);
			return;
		}
		// Read by GameController to decide when to ask for a rating.
		PlayerPrefs.SetInt("LaunchCount", PlayerPrefs.GetInt("LaunchCount", 0) + 1);
		PlayerPrefs.Save();
		Invoke("Finish", showTime);
	}

	void Finish () {
		gameStarted = true;
		gameObject.SetActive(false);
		MMController.instance.StartRoll();
	}
}
