/*
 * A drag handle for spin and power. Horizontal movement sets angle and slides the handle sideways,
 * and vertical movement sets power, which MainShotSettings turns into the line's length and
 * colour. Touch callbacks and the held-mouse Update use the same mapping. Each press shifts
 * mousePos back by the current angle and power, so the pointer starting point reproduces the
 * current values instead of jumping.
 */
using UnityEngine;


public class ShotSettingsAngle : MonoBehaviour {

    protected Color baseColor;
    public float angle = 0;
    public float angleCap = 15;
    protected bool isHeld = false;
    protected Vector2 mousePos;
    protected Vector3 initialPos;
    private Vector3 camOffset;
    private Transform cam;
    public float power = 1;
    private float minPower = .7f;
    private float maxPower = 1.3f;

    public MainShotSettings settings;
    public SettingHelperMarker helper;
    
    // Use this for initialization
    void Start () {
        cam = Camera.main.transform;

        camOffset = transform.position - cam.parent.position;
        
        baseColor = renderer.material.color;

        initialPos = transform.localPosition;

        // Spin upgrade level 0 gives a cap of 15, level 5 gives 32.5 and level 10 gives 50.
        angleCap = (30 + Global.player.upgradeSpinningLevel / 10f * 70) /2;
    }
    
    void Update () {
        if (isHeld)
        {
            // Pixels per unit equal 11 minus the spin level, so higher levels turn faster; level 0
            // needs 11 px per unit.
            float toAngle = (Input.mousePosition.x - mousePos.x) / (11 - Global.player.upgradeSpinningLevel);
            
            // The limit widens with power, from 0.2·angleCap at power 0.7 to 0.8·angleCap at 1.3.
            // It uses power from the previous update, since power is reassigned below.
            float maxAngle = angleCap * (power - minPower + .2f);
            
            toAngle = Mathf.Clamp(toAngle, -maxAngle, maxAngle);

            angle = toAngle/4;
            
            transform.localPosition = new Vector3(initialPos.x + toAngle/90, transform.localPosition.y, transform.localPosition.z);
            
            // 200 px per unit of power, so the 0.7–1.3 range spans 120 px of vertical drag.
            float toPow = (Input.mousePosition.y - mousePos.y) / 200;
            
            toPow = Mathf.Clamp(toPow, minPower, maxPower);
            
            power = toPow;
            
            settings.ChangeLength(toPow);
            
            settings.RefreshLines();


            transform.LookAt(cam.position + camOffset);

            // Angle display

            helper.ChangeAngle(toAngle/maxAngle);
            // Maps power 0.7, 1 and 1.3 to -1, 0 and 1.
            helper.ChangePower((power - 1)/.3f);
        }
    }

    public void OnTouchDown(Vector2 initPos)
    {
        mousePos = initPos;

        // Inverts the drag mapping: angle 2 at level 0 shifts the origin 2·4·11 = 88 px left.
        mousePos.x -= (angle * 4 * (11 - Global.player.upgradeSpinningLevel));

        // After this, an unmoved pointer yields the current power again.
        mousePos.y -= power * 200;
        
        renderer.material.color = new Color(1, 1, 1);

        ToggleHelperArrows(true);
    }

    public void OnTouchMove(Vector2 currPos)
    {
        float toAngle = (currPos.x - mousePos.x) / (11 - Global.player.upgradeSpinningLevel);

        float maxAngle = angleCap * (power - minPower + .2f);

        toAngle = Mathf.Clamp(toAngle, -maxAngle, maxAngle);
        
        angle = toAngle/4;
        
        transform.localPosition = new Vector3(initialPos.x + toAngle/90, transform.localPosition.y, transform.localPosition.z);
        
        float toPow = (currPos.y - mousePos.y) / 200;
        
        toPow = Mathf.Clamp(toPow, minPower, maxPower);
        
        power = toPow;
        
        settings.ChangeLength(toPow);
        
        settings.RefreshLines();

        transform.LookAt(cam.position + camOffset);

        // Angle display
        
        helper.ChangeAngle(toAngle/maxAngle);
        helper.ChangePower((power - 1)/.3f);
    }

    public void OnTouchUp()
    {
        renderer.material.color = baseColor;

        ToggleHelperArrows(false);
    }

    private void ToggleHelperArrows(bool show)
    {
        // Every direct child is expected to have a renderer.
        foreach (Transform child in transform)
        {
            child.renderer.enabled = show;
        }
    }



    public void ChangeColor(Color c)
    {
        baseColor = c;
        
        renderer.material.color = c; 
    }
    //Debug version

    public void OnMouseDown()
    {
        mousePos = Input.mousePosition;

        mousePos.x -= (angle * 4 * (11 - Global.player.upgradeSpinningLevel));
        
        mousePos.y -= power * 200;
        
        renderer.material.color = new Color(1, 1, 1);
        
        isHeld = true;

        ToggleHelperArrows(true); 
    }

    public void OnMouseUp()
    {
        renderer.material.color = baseColor;

        isHeld = false;

        ToggleHelperArrows(false);
    }

    /// <summary>
    /// Only restores this handle; MainShotSettings.ResetSettings then reapplies length and redraws
    /// the lines.
    /// </summary>
    public void Reset()
    {
        transform.localPosition = initialPos;
        
        angle = 0;
        
        power = 1;

        helper.Reset();
    }

    public void Lock()
    {
        helper.Disable();
    }

}
