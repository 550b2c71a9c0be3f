using UnityEngine;

/// <summary>
/// Receiver for the duel service's messages. It stays across scene loads; the service's start
/// message, with its level, starts the duel match.
/// </summary>
public class PlayerDuelCallback : MonoBehaviour {

	void Awake () {
		DontDestroyOnLoad(gameObject);
	}

	void StartDuel (string level) {
		Global.InitPDGame(level);
	}
}
