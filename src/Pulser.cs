using UnityEngine;

/// <summary>
/// Marks the player's place on the ladder: it moves there and pulses.
/// </summary>
public class Pulser : MonoBehaviour {

    public float pulseScale = 1.2f;
    private Vector3 baseScale;

    void Awake () {
        baseScale = transform.localScale;
    }

    public void MoveToAndPlay (Vector3 pos) {
        transform.position = pos;
        transform.localScale = baseScale;
        iTween.ScaleTo(gameObject, iTween.Hash(
            "x", baseScale.x * pulseScale,
            "y", baseScale.y * pulseScale,
            "time", 0.5f,
            "looptype", iTween.LoopType.pingPong));
    }
}
