using UnityEngine;

/// <summary>
/// Splash whose text scales and fades in, stays for two seconds, then fades out and the splash
/// moves aside, like DefSplashController.
/// </summary>
public class MissSplashController : MonoBehaviour
{
    public Transform mainAnchor;
    public GameObject text;
    private bool isPlaying = false;
    private Vector3 textScale;

    void Start()
    {
        textScale = text.transform.localScale;
        Hide();
    }

    public virtual void PlaySplash()
    {
        if (!isPlaying)
        {
            isPlaying = true;

            transform.localPosition = mainAnchor.localPosition;

            text.transform.localScale = textScale;

            iTween.ScaleFrom(text, 3 * textScale, 1);

            iTween.FadeFrom(text, 0, 1);

            Invoke("FadeOut", 2);
        }
    }

    void FadeOut()
    {
        iTween.FadeTo(text, 0, 1);

        Invoke("Hide", 1.2f);
    }

    void Hide()
    {
        // z -2 is behind the camera, out of sight.
        transform.localPosition = new Vector3(mainAnchor.localPosition.x, mainAnchor.localPosition.y, -2);

        isPlaying = false;
    }
}
