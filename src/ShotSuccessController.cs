/*
 * A timing meter. When shown, it slides up and swings an arrow back and forth between -45° and
 * 45°. GetError reads the arrow's current angle: the error is zero within ±limitAngle and grows
 * linearly beyond it. The marker turns green on entering the zone and shades from yellow to red
 * outside it.
 */
using UnityEngine;

public class ShotSuccessController : MonoBehaviour {

    public Transform markerAnchor;
    public Transform indicator;
    public MeshRenderer markerRenderer;
    public float arrowAngle;
    public float limitAngle = 20;
    public float speed = 2;
    public bool isOn = false;
    private Vector3 initialPosition, onScreenPosition;


	// Use this for initialization
	void Start () {
        initialPosition = transform.localPosition;
	}

    public float GetError()
    {
        // For example, an angle of 32.5 with the limit at 20 gives 12.5/45 ≈ 0.28; the most
        // possible is 25/45 ≈ 0.56.
        float error = (Mathf.Abs(arrowAngle) - limitAngle) / 45;
        return error < 0 ? 0 : error;
    }

    public void ChangeSpeed(float s)
    {
        // The control upgrade slows the swing: s = 1 gives 3 at level 0 and 1.5 at level 15.
        speed = s * 3/((float)Global.player.upgradeControlLevel/15 + 1);
    }

    public void Toggle(bool show, bool instant)
    {
        // Stops an unfinished slide so showing and hiding can't fight each other.
        iTween.Stop(gameObject, "move");

        isOn = show;

        if (show)
        {            
            transform.localPosition = initialPosition;
            
            onScreenPosition = new Vector3(initialPosition.x, initialPosition.y + .03f, initialPosition.z);
            
            iTween.MoveTo(gameObject, iTween.Hash("position", onScreenPosition, "time", .5f, "easetype", iTween.EaseType.easeInOutBack, "islocal", true));


            // Each sweep takes 10/speed seconds (3.3 s at speed 3). The name lets hiding stop just
            // this tween, and each value is passed to UpdateAngle.
            iTween.ValueTo(gameObject, iTween.Hash("name", "angleEase", "from", -45f, "to", 45f, "time", 10/ speed, "easetype", iTween.EaseType.easeInOutQuad, "looptype", iTween.LoopType.pingPong, "onupdate", "UpdateAngle"));

        } else
        {
            iTween.StopByName(gameObject, "angleEase");

            if (!instant)
            {
                // Hide re-checks isOn, so showing again within the second cancels the slide out.
                Invoke("Hide", 1);
            } else
            {
                Hide();
            }
        }
    }

    private void Hide()
    {
        if (!isOn)
        {
            iTween.MoveTo(gameObject, iTween.Hash("position", initialPosition, "time", .5f, "easetype", iTween.EaseType.easeInCubic, "islocal", true));
        }
    }

    void UpdateAngle(float newAngle)
    {
        // Green is set only on the crossing from outside to inside the zone; staying inside keeps
        // the current colour.
        if (Mathf.Abs(arrowAngle) > limitAngle && Mathf.Abs(newAngle) <= limitAngle)
        {
            markerRenderer.material.color = Color.green;
        }
        else if (Mathf.Abs(newAngle) > limitAngle)
        {
            markerRenderer.material.color = Color.Lerp(Color.yellow, Color.red, Mathf.Abs(newAngle)/45);
        }

        arrowAngle = newAngle;

        markerAnchor.localRotation = Quaternion.Euler(new Vector3(0, 0, arrowAngle));
    }
}
