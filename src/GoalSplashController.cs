using UnityEngine;

/// <summary>
/// Goal splash: plays like the miss splash and shakes the camera for half a second.
/// </summary>
public class GoalSplashController : MissSplashController
{
    public Transform shakenCamera;
    public float shakeSize = 0.05f;
    private int shakesLeft;
    private Vector3 cameraPos;

    public override void PlaySplash()
    {
        base.PlaySplash();

        if (shakesLeft <= 0)
            cameraPos = shakenCamera.localPosition;
        shakesLeft = 10;
        Invoke("CamShake", 0);
    }

    void CamShake()
    {
        if (--shakesLeft > 0)
        {
            shakenCamera.localPosition = cameraPos + new Vector3(Random.Range(-shakeSize, shakeSize), Random.Range(-shakeSize, shakeSize), 0);
            Invoke("CamShake", 0.05f);
        }
        else
        {
            shakenCamera.localPosition = cameraPos;
        }
    }
}
