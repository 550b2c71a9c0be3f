using UnityEngine;

/// <summary>
/// Announces a tie at the ball limit and the new number of balls for two seconds.
/// </summary>
public class TieTextController : MonoBehaviour {

    public TextMesh text;
    private Vector3 shownPos;

    void Start () {
        shownPos = transform.localPosition;
        Hide();
    }

    public void PlayTie (int maxBalls) {
        text.text = "TIE!\n" + maxBalls + " balls";
        transform.localPosition = shownPos;
        iTween.ScaleFrom(gameObject, transform.localScale * 3, 0.5f);
        Invoke("Hide", 2);
    }

    void Hide () {
        transform.localPosition = new Vector3(shownPos.x, shownPos.y, -Mathf.Abs(shownPos.z));
    }
}
