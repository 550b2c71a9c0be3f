/*
 * Routes each touch to the collider it first lands on. Began raycasts from cam and sends
 * OnTouchDown, Moved forwards OnTouchMove to that object, and Ended or Canceled sends OnTouchUp
 * and forgets the finger. managedTouches maps each fingerId to its object, and Purge releases all
 * of them on the next Update.
 */
using UnityEngine;
using System.Collections;

public class MultitouchController : MonoBehaviour {
	
	GameObject processedObject;
	GameObject managedObject;
	Touch[] touches;
	
	public Camera cam;
	Touch touch;
	RaycastHit hit;
	Ray ray;
	
	Hashtable managedTouches;
	
	bool willPurge;
	
    void Awake() {
    }
    
    void Start() {
    	if (!cam)
    		cam = Camera.main;
    	
        managedTouches = new Hashtable();
    }
 
    void Update() {
    	hit = new RaycastHit();
        
        touches = Input.touches;
        
        // A purge frame only releases held objects, and none of that frame's touches are
        // processed, new ones included.
        if (willPurge){
        	foreach (GameObject go in managedTouches.Values){
        		if(go)
        			go.SendMessage("OnTouchUp");
        	}
        	managedTouches.Clear();
        	willPurge = false;
        } else {
	        foreach(Touch t in touches){
				if(t.phase == TouchPhase.Canceled || t.phase == TouchPhase.Ended){
					if(managedTouches.ContainsKey(t.fingerId)){
						managedObject = managedTouches[t.fingerId] as GameObject;
						if(managedObject)
							managedObject.SendMessage("OnTouchUp");
						managedTouches.Remove(t.fingerId);
					}
				} else if(t.phase == TouchPhase.Moved){
					// A finger that began on nothing has no entry, so this yields null and no
					// message is sent.
					processedObject = managedTouches[t.fingerId] as GameObject;
					
					if(processedObject){
						processedObject.SendMessage("OnTouchMove",t.position);
					}
					
				} else if (t.phase == TouchPhase.Began){
					ray = cam.ScreenPointToRay(t.position);
					
					if (Physics.Raycast(ray, out hit)){
						managedObject = hit.transform.gameObject;
						
						managedObject.SendMessage("OnTouchDown",t.position);
						
						managedTouches.Add(t.fingerId , managedObject);
					}
				}
			}
		}
    }
    
    public void Purge(){
    	willPurge = true;
    }
}
