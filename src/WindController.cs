using UnityEngine;

/// <summary>
/// Wind that drifts while the player aims and holds still during a shot. x blows sideways to the
/// shot and y along it; the arrow points with it and the text shows its strength.
/// </summary>
public class WindController : MonoBehaviour {

    public Transform arrow;
    public TextMesh strengthText;
    public float maxWind = 1.0f;
    public float drift = 0.3f;

    private Vector2 wind;
    private bool paused = false;

    void Start () {
        wind = new Vector2(Random.Range(-maxWind, maxWind), Random.Range(-maxWind, maxWind) / 2);
        ShowWind();
    }

    void Update () {
        if (paused)
            return;
        wind.x = Mathf.Clamp(wind.x + Random.Range(-drift, drift) * Time.deltaTime, -maxWind, maxWind);
        wind.y = Mathf.Clamp(wind.y + Random.Range(-drift, drift) * Time.deltaTime, -maxWind / 2, maxWind / 2);
        ShowWind();
    }

    private void ShowWind () {
        arrow.localRotation = Quaternion.LookRotation(new Vector3(wind.x, 0, wind.y));
        strengthText.text = (new Vector3(wind.x, wind.y, 0).magnitude * 10).ToString("0.0");
    }

    public Vector2 GetWindMods () {
        return wind;
    }

    public void PauseWind () {
        paused = true;
    }

    /// <summary>
    /// Only resume true restarts the drift; otherwise the wind stays as it is.
    /// </summary>
    public void ResumeWind (bool resume) {
        if (resume)
            paused = false;
    }
}
