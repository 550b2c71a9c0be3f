using UnityEngine;

/// <summary>
/// Marks the championship screen's current phase display; ChampScreenController only holds it.
/// </summary>
public class CurrPhaseDisplay : MonoBehaviour {
}
