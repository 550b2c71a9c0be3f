using UnityEngine;

/// <summary>
/// The champion's splash: it comes into view and grows in with its text.
/// </summary>
public class WinnerSplash : MonoBehaviour {

    public TextMesh text;
    public Vector3 shownPosition;

    public void PlaySplash () {
        text.text = "CHAMPION!";
        transform.localPosition = shownPosition;
        iTween.ScaleFrom(gameObject, transform.localScale * 0.1f, 1.5f);
    }
}
