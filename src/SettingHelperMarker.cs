/*
 * Draggable marker for the shot angle and power. Touch events are forwarded to the linked
 * ShotSettingsAngle, ChangeAngle and ChangePower place the marker from a progress value, and
 * Disable and Reset lock and restore it.
 */
using UnityEngine;

public class SettingHelperMarker : MonoBehaviour
{
  public ShotSettingsAngle angle;
  
  public float maxY;
  public float minY;
  public float maxX;
  public float minX;
  
	public Material initMat;
	public Material disabledMat; 

	void Start()
	{

	}

	void Update()
	{

	}
  
  void OnTouchDown(Vector2 initPos)
  {
    angle.OnTouchDown(initPos);
  }
  
  void OnTouchMove(Vector2 currPos)
  {
    angle.OnTouchMove(currPos);
  }
  
  void OnTouchUp()
  {
    angle.OnTouchUp();
  }
  
  public void Disable()
  {
    // Turning off the collider keeps further touches from reaching the marker.
    this.collider.enabled = false;
    this.renderer.material = disabledMat;
  }
  
  public void ChangePower(float progress)
  {
    // Positive progress scales maxY and negative progress scales minY by its magnitude, e.g. maxY
    // 2 at 0.5 gives y 1 and minY -2 at -0.5 gives y -1. z is always set to 0.
    this.transform.localPosition = new Vector3(
    	this.transform.localPosition.x,
    	progress > 0 ? progress * maxY : -progress * minY,
    	0
    );
  }
  
  public void ChangeAngle(float progress)
  {
    this.transform.localPosition = new Vector3(
    	progress > 0 ? progress * maxX : -progress * minX,
    	this.transform.localPosition.y,
    	0
    );
  }
  
  public void Reset()
  {
    this.transform.localPosition = new Vector3(0,0,0);
    this.renderer.material = initMat;
    this.collider.enabled = true;
  }
}
