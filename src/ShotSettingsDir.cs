/*
 * A handle that aims the shot by rotating the MainShotSettings object. Horizontal drag sets yaw,
 * and upward drag sets pitch up to 60°. Each press shifts mousePos back by the current angles so
 * the drag resumes from the present aim. The mouse path runs in Update while isHeld is set; the
 * touch path relies on repeated OnTouchMove calls instead.
 */
using UnityEngine;


public class ShotSettingsDir : MonoBehaviour {
    
    protected Color baseColor;
    public float angleVertical = -20;
    public float angleHorizontal = 0;
    protected bool isHeld = false;
    protected Vector2 mousePos;
    protected Vector3 initialPos;
    protected Vector3 initialRot;
    protected Vector3 currentRot;

    public MainShotSettings settings;

    public SettingHelperMarkerDir helper;
    
    void Awake()
    {
        initialRot = settings.transform.rotation.eulerAngles;
    }
    // Use this for initialization
    void Start () { 

        baseColor = renderer.material.color;

        initialPos = transform.position;

        currentRot = Vector3.zero;
    }
    
    void Update () {
        if (isHeld)
        {
            float toAngle = (Input.mousePosition.x - mousePos.x);

            // 2 px per degree, so ±120 px gives ±60° of yaw.
            toAngle = Mathf.Clamp(toAngle, -120, 120);
            
            angleHorizontal = toAngle/2;
            
            float toVerticalAngle = (mousePos.y - Input.mousePosition.y);
            // Only upward movement counts: -120 px becomes -60° pitch (aiming up), and any pointer
            // position below the origin clamps to level.
            toVerticalAngle = Mathf.Clamp(toVerticalAngle, -120, 0);

            angleVertical = toVerticalAngle/2;

            // Sets pitch and yaw outright with zero roll, then redraws the guide.
            settings.transform.rotation = Quaternion.Euler(new Vector3(angleVertical, angleHorizontal, 0));
            
            settings.RefreshLines();

            helper.ChangeX(toAngle/120);
            // Maps the vertical value -120, -60 and 0 to 1, 0 and -1.
            helper.ChangeY(-(toVerticalAngle + 60)/60);
        }
    }

    public void ChangeColor(Color c)
    {
        baseColor = c;
        
        renderer.material.color = c;

        foreach (Transform child in transform)
        {
            child.renderer.material.color = c;
        }        
    }

    //Debug version


    public void OnMouseDown()
    {
        mousePos = Input.mousePosition;
        
        mousePos.x -= (angleHorizontal * 2);

        // For example, angleVertical -20 lowers the origin by 40 px, so an unmoved pointer gives
        // -40 again, which is -20°.
        mousePos.y += (angleVertical * 2);
        
        renderer.material.color = new Color(1, .5f, .5f);
        
        isHeld = true;
    }
    
    public void OnMouseUp()
    {
        renderer.material.color = baseColor;
        
        isHeld = false;
    }

    public void OnTouchDown(Vector2 initPos)
    { 
        mousePos = initPos;
        
        mousePos.x -= (angleHorizontal * 2);
        
        mousePos.y += (angleVertical * 2);
        
        renderer.material.color = new Color(1, .5f, .5f);
    }
    
    public void OnTouchMove(Vector2 currPos)
    {
        float toAngle = (currPos.x - mousePos.x);
        
        toAngle = Mathf.Clamp(toAngle, -120, 120);
        
        angleHorizontal = toAngle/2;
        
        float toVerticalAngle = (mousePos.y - currPos.y);
        toVerticalAngle = Mathf.Clamp(toVerticalAngle, -120, 0);
        
        angleVertical = toVerticalAngle/2;
        
        settings.transform.rotation = Quaternion.Euler(new Vector3(angleVertical, angleHorizontal, 0));
        
        settings.RefreshLines();
        
        helper.ChangeX(toAngle/120);
        helper.ChangeY(-(toVerticalAngle + 60)/60);
    }
    
    public void OnTouchUp()
    {
        renderer.material.color = baseColor;
    }

    public void Reset()
    {
        // The default is 20° upward; RefreshLines is left to the caller.
        angleVertical = -20;

        angleHorizontal = 0;
        
        settings.transform.rotation = Quaternion.Euler(new Vector3(angleVertical, angleHorizontal, 0));

        helper.Reset();
    }

    public void Lock()
    {
        helper.Disable();
    }

}
