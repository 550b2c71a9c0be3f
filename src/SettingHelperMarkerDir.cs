/*
 * Works like SettingHelperMarker but for the shot direction: touches are forwarded to
 * ShotSettingsDir, and ChangeX and ChangeY place the marker on each axis from a progress value.
 */
using UnityEngine;

public class SettingHelperMarkerDir : MonoBehaviour
{
  public ShotSettingsDir dir;
  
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
    dir.OnTouchDown(initPos);
  }
  
  void OnTouchMove(Vector2 currPos)
  {
    dir.OnTouchMove(currPos);
  }
  
  void OnTouchUp()
  {
    dir.OnTouchUp();
  }

  public void ChangeY(float progress)
  {
    this.transform.localPosition = new Vector3(
    	this.transform.localPosition.x,
    	progress > 0 ? progress * maxY : -progress * minY,
    	0
    );
  }
  
  public void ChangeX(float progress)
  {
    // Positive progress scales maxX and negative progress scales minX by its magnitude, so a
    // progress of 0 puts the marker at x 0.
    this.transform.localPosition = new Vector3(
    	progress > 0 ? progress * maxX : -progress * minX,
    	this.transform.localPosition.y,
    	0
    );
  }
  
  public void Disable()
  {
    this.collider.enabled = false;
    this.renderer.material = disabledMat;
  }
  
  public void Reset()
  {
    // Restores the starting position, material and collider that Disable changed.
    this.transform.localPosition = new Vector3(0,0,0);
    this.renderer.material = initMat;
    this.collider.enabled = true;
  }
}
