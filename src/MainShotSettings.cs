/*
 * Builds the shot aiming guide and keeps it in step with its two handles. The guide is a curved
 * coloured line from this object's origin through the angle handle to the direction arrow, a
 * flattened copy of that line used as a shadow, and a vertical line dropped from the arrow to the
 * floor. Awake creates the three line objects as children and caches the floor height, and Start
 * colours them and resets. ShotSettingsAngle sets the length and ShotSettingsDir rotates this
 * object; after each change they call ChangeLength and RefreshLines. The shot then reads the
 * results back through GetSpinAngle and GetDirection.
 */
using UnityEngine;

public class MainShotSettings : MonoBehaviour {
    public ShotSettingsAngle angleIndicator;
    public ShotSettingsDir dirIndicator;
    protected CustomLineRenderer line;
    protected LineRenderer indicatorLine;
    protected LineRenderer shadowLine;
    public Transform indicatorLineMarker;
    public Transform floor;

    /// <summary>
    /// Read once in Awake; later floor movement is not picked up.
    /// </summary>
    private float floorY;

    private Color endColor = Color.red;
    private Quaternion dirArrowQuaternionAdjust = Quaternion.Euler(90, 180, 0);

    /// <summary>
    /// The curve uses vertexNum + 1 points. Index 0 is the origin, 1–6 are the first half, 7 is the
    /// angle handle, 8–13 are the second half, 14 is the arrow, and 15 is a point just past the
    /// arrow.
    /// </summary>
    private int vertexNum = 15;

    // Use this for initialization

    void Awake()
    {
        GameObject settingsLineObject;
        settingsLineObject = new GameObject("Shot settings line");
        settingsLineObject.transform.parent = transform;
        settingsLineObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
        settingsLineObject.transform.localPosition = Vector3.zero;
        settingsLineObject.transform.localScale = Vector3.one;
        
        
        line = settingsLineObject.AddComponent(typeof(CustomLineRenderer)) as CustomLineRenderer;
        
        line.GetComponent<MeshRenderer>().material = Resources.Load("Materials/Other/VertexColored") as Material;
        
        // One extra vertex for the point past the arrow.
        line.SetVertexCount(vertexNum+1);
        
        line.SetWidth(.3f, .3f);
        
        // Settings indicator

        settingsLineObject = new GameObject("Shot indicator line");
        settingsLineObject.transform.parent = transform;
        indicatorLine = settingsLineObject.AddComponent(typeof(LineRenderer)) as LineRenderer;
        
        indicatorLine.material = Resources.Load("Materials/SolidMats/SolidBlack") as Material;
        
        indicatorLine.SetVertexCount(2);
        
        indicatorLine.SetWidth(.02f, .02f);


        settingsLineObject = new GameObject("Shot settings line shadow");
        settingsLineObject.transform.parent = transform;

        shadowLine = settingsLineObject.AddComponent(typeof(LineRenderer)) as LineRenderer;
        
        shadowLine.material = Resources.Load("Materials/SolidMats/TransparentBlack50") as Material;
        
        shadowLine.SetVertexCount(vertexNum + 1);
        
        shadowLine.SetWidth(.1f, .1f);

        // The shadow uses local space so the rotation and scale that RefreshLines gives its object
        // flatten it; the indicator line keeps world coordinates and gets world positions.
        shadowLine.useWorldSpace = false;

        // Sits 0.2 units below the main line.
        settingsLineObject.transform.localPosition = new Vector3(0, -.2f, 0);
        settingsLineObject.transform.localScale = Vector3.one;
        settingsLineObject.transform.localRotation = Quaternion.Euler(0, 0, 0);

        floorY = floor.position.y;
    }


    void Start ()
    {
        RefreshLines();
        
        // Goes 66% of the way from yellow to red; the angle handle gets a colour halfway between
        // yellow and this one.
        Color toColor = Color.Lerp(Color.yellow, Color.red, .66f);
            
        
        line.SetColor(Color.yellow, toColor);
        
        angleIndicator.ChangeColor(Color.Lerp(Color.yellow, toColor, .5f));
        
        dirIndicator.ChangeColor(toColor);
        
        ResetSettings();
    }


    void Update () {

    }

    /// <summary>
    /// mult is the power (0.7–1.3). It places the angle handle at z = mult and the arrow at z =
    /// 2·mult, and sets the colour t = mult/1.5; for example 1.0 gives 0.67 toward red and 1.3
    /// gives 0.87.
    /// </summary>
    public void ChangeLength(float mult)
    {
        Vector3 initial = angleIndicator.transform.localPosition;
        
        angleIndicator.transform.localPosition = new Vector3(initial.x, initial.y, mult);
        
        dirIndicator.transform.localPosition = new Vector3(0, 0, 2*mult);
        
        line.SetColor(Color.yellow,
                      Color.Lerp(Color.yellow, endColor, mult / 1.5f));
        
        dirIndicator.ChangeColor(Color.Lerp(Color.yellow,
                      endColor, mult / 1.5f));
        
        angleIndicator.ChangeColor(Color.Lerp(Color.yellow, Color.Lerp(Color.yellow, endColor, mult / 1.5f), .5f));
    }

    public void RefreshLines()
    {

        line.SetPosition(0, Vector3.zero);
        shadowLine.SetPosition(0, Vector3.zero);
        Vector3 ai = angleIndicator.transform.localPosition;

        float agg = 0;
        
        // agg = 2i/15 runs from 0.13 to 0.8. x = ai.x·agg·(2−agg) is a parabola that peaks at ai.x
        // when agg = 1, and z grows linearly. For example, i = 3 gives agg 0.4, so x = 0.64·ai.x
        // and z = 0.4·ai.z.
        for (int i = 1; i < vertexNum/2; i ++)
        {
            agg = i * 2f / vertexNum;
            
            line.SetPosition(i, new Vector3(-ai.x* agg * (agg - 2), 0, agg* ai.z));

            shadowLine.SetPosition(i, new Vector3(-ai.x* agg * (agg - 2), 0, agg* ai.z));
        }
        
        line.SetPosition(vertexNum/2, angleIndicator.transform.localPosition);

        shadowLine.SetPosition(vertexNum/2, angleIndicator.transform.localPosition);

        // agg runs from 0.07 (i = 8) to 0.73 (i = 13). x = ai.x·(1−agg²) bends back toward the
        // centre and z = ai.z·(agg+1) heads toward 2·ai.z, the arrow's z, so the curve meets the
        // arrow.
        for (int i = (vertexNum/2)+1; i < (vertexNum - 1); i ++)
        {
            agg = 2 * i / (float)vertexNum - 1;
            
            line.SetPosition(i, new Vector3(-ai.x*  (agg * agg - 1), 0, ai.z * (agg + 1)));

            shadowLine.SetPosition(i, new Vector3(-ai.x*  (agg * agg - 1), 0, ai.z * (agg + 1)));
        }
        
        line.SetPosition(vertexNum-1, dirIndicator.transform.localPosition);

        shadowLine.SetPosition(vertexNum-1, dirIndicator.transform.localPosition);

        // agg still holds the last loop value (0.73 for i = 13), so this is the vector from the
        // arrow back to vertex 13.
        Vector3 orientation = new Vector3(-ai.x* agg * agg + ai.x, 0, agg* ai.z + ai.z) - dirIndicator.transform.localPosition;

        // A fixed 90°/180° correction is applied after aiming the arrow along the curve's final
        // segment.
        dirIndicator.transform.localRotation = Quaternion.LookRotation(orientation) * dirArrowQuaternionAdjust;

        // Subtracting a third of that vector extends the line a little past the arrow tip.
        line.SetPosition(vertexNum, dirIndicator.transform.localPosition - orientation/3);


        shadowLine.SetPosition(vertexNum, dirIndicator.transform.localPosition - orientation/3);

        // Uses the arrow's world x and z at floor height; both the drop line and the marker use
        // this point.
        Vector3 floorPos = new Vector3(dirIndicator.transform.position.x, floorY, dirIndicator.transform.position.z);

        indicatorLine.SetPosition(0, dirIndicator.transform.position);
        
        indicatorLine.SetPosition(1, floorPos);

        indicatorLineMarker.position = floorPos;
        // The marker lies flat (pitch 90) and takes the arrow's yaw and roll.
        indicatorLineMarker.rotation = Quaternion.Euler(90, dirIndicator.transform.rotation.eulerAngles.y, dirIndicator.transform.rotation.eulerAngles.z);


        // Shadow shearing (sheer) :p

        Vector3 shadowShear = transform.rotation.eulerAngles;

        // The shadow keeps yaw and roll but drops this object's pitch so it stays flat.
        shadowLine.transform.rotation = Quaternion.Euler(0, shadowShear.y, shadowShear.z);

        // Scaling by cos(pitch) shortens the shadow to the tilted line's ground length; for
        // example, 20° up gives a scale of about 0.94.
        float callibration = Mathf.Cos(shadowShear.x * Mathf.Deg2Rad * -1);
        
        shadowLine.transform.localScale = new Vector3(callibration, callibration, callibration);

        
    }

    public Vector3 GetSpinAngle()
    {
        // angle is a quarter of the handle's clamped drag value, so this spin equals minus half
        // that value.
        return new Vector3(-angleIndicator.angle*2, 0, 0);
    }

    public Vector3 GetDirection()
    {
        // ShotSettingsDir sets this rotation from its vertical and horizontal angles.
        return transform.rotation * Vector3.forward;
    }

    /// <summary>
    /// The handles reset first so ChangeLength reads the restored power of 1; RefreshLines then
    /// redraws from the new positions.
    /// </summary>
    public void ResetSettings()
    {
        angleIndicator.Reset();

        dirIndicator.Reset();

        ChangeLength(angleIndicator.power);
        
        RefreshLines();
    }

    public void Lock()
    {
        angleIndicator.Lock();

        dirIndicator.Lock();
    }

}
