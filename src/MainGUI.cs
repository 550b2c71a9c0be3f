/*
 * Holds a GameController reference; Start and Update do nothing.
 */
using UnityEngine;

public class MainGUI : MonoBehaviour
{
  public GameController gc;
  
	void Start ()
  {
	}
  
	void Update ()
  {
	}
}
