/*
 * Keeps a projector blob shadow at its starting offset from a followed object and, if
 * changeWithHeight is set, shrinks the blob as the shadow object rises.
 */
using UnityEngine;

public class ShadowBlobController : MonoBehaviour {
    
    public Transform followedObject;
    public bool changeWithHeight = true;
    private Vector3 offset;
    private float initialY;
    Projector projector;

    // Use this for initialization
    void Start () 
    {
        projector = GetComponent("Projector") as Projector;
        initialY = transform.position.y;
        
        offset = transform.position - followedObject.position;
    }
    
    void LateUpdate()
    {
        transform.position = followedObject.position + offset;
    
        if (changeWithHeight)
        {
            // The size is 0.15 at the start height and loses 0.1 per 3 units of rise, clamped to
            // 0.07–0.15. For example, 1.2 units up gives 0.11, and positions below the start stay
            // at 0.15.
            projector.orthographicSize = Mathf.Clamp(.15f - ((transform.position.y - initialY)/ 30), .07f, .15f);
        }
    }
}
