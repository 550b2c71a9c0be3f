using UnityEngine;

/// <summary>
/// Moves the main camera's parent, the anchor: placed behind the ball for each match, it follows a
/// shot toward the goal and goes back to its start for the next ball.
/// </summary>
public class CameraRotationController : MonoBehaviour {

    public Transform anchor;
    /// <summary>
    /// Share of the distance to the goal that the camera travels on a shot.
    /// </summary>
    public float followShare = 0.4f;

    private Vector3 startPos;
    private Quaternion startRot;
    private float distance;

    void Awake () {
        startPos = anchor.position;
        startRot = anchor.rotation;
    }

    public void ChangeAnchorPos (Vector3 pos, float distanceToGoal) {
        anchor.position = startPos = pos;
        distance = distanceToGoal;
    }

    public void ChangeRotation (Quaternion rot) {
        anchor.rotation = startRot = rot;
    }

    public void MoveOnShot () {
        iTween.MoveTo(anchor.gameObject, iTween.Hash(
            "position", startPos + startRot * Vector3.forward * distance * followShare,
            "time", 2f,
            "easetype", iTween.EaseType.easeInOutSine));
    }

    /// <summary>
    /// Instant puts the anchor back at once; otherwise it glides back in half a second.
    /// </summary>
    public void Reset (bool instant) {
        iTween.Stop(anchor.gameObject);
        anchor.rotation = startRot;
        if (instant)
            anchor.position = startPos;
        else
            iTween.MoveTo(anchor.gameObject, startPos, 0.5f);
    }
}
