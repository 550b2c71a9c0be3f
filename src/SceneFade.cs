/*
 * Covers the view with a plane whose alpha iTween fades to hide scene changes. Awake builds the
 * plane and Start fades it out of view. The FadeOutAndLoad overloads fade it opaque and load the
 * next scene when the tween completes.
 */
using UnityEngine;

public class SceneFade : MonoBehaviour {
	
	GameObject curtain;
	string newScene;
	int newSceneNum;
	
	public Camera cam;
	
	public float fadeInTime = 1.0f;
	public float fadeOutTime = 1.0f;
	
	void Awake () {
		if (!cam)
			cam = Camera.main;
		
		curtain = GameObject.CreatePrimitive(PrimitiveType.Plane);
		curtain.layer = cam.gameObject.layer;
		// Scale 10 makes the 10-unit plane 100 units square.
		curtain.transform.localScale = Vector3.one * 10;
		curtain.name = "FaderPlane";
		curtain.transform.localRotation = Quaternion.Euler( new Vector3(-90,0,0));
		curtain.transform.localPosition = new Vector3(20.5f, 0, -13.5f);
		
		curtain.renderer.material = Resources.Load("Materials/Other/FaderMaterial") as Material;
	}
	
	void Start () {
		this.enabled = false;
		
		FadeIn();
	}
	
	void Disable(){
		curtain.collider.enabled = false;
		curtain.renderer.enabled = false;
		this.enabled = false;
	}
	
	public void FadeOut(){
		// The collider is turned on together with the renderer so raycasts hit the curtain while
		// it shows.
		curtain.collider.enabled = true;
		curtain.renderer.enabled = true;
		this.enabled = true;
		
		iTween.FadeTo(curtain, 1.0f, fadeOutTime);
	}
	
	public void FadeIn(){
		iTween.FadeTo(curtain, 0.0f, fadeInTime);
		// The extra 0.1 seconds lets the tween finish before the plane is hidden.
		Invoke("Disable", fadeInTime + 0.1f);
	}
	
	public void FadeOutAndLoad(string sceneName){
		curtain.collider.enabled = true;
		curtain.renderer.enabled = true;
		
		newScene = sceneName;
		iTween.FadeTo(curtain, iTween.Hash("amount", 1.0f, "time", fadeOutTime, "oncompletetarget", gameObject, "oncomplete", "LoadScene"));
	}
	
	public void FadeOutAndLoad(int sceneNum){
		curtain.collider.enabled = true;
		curtain.renderer.enabled = true;
		
		newSceneNum = sceneNum;
		iTween.FadeTo(curtain, iTween.Hash("amount", 1.0f, "time", fadeOutTime, "oncompletetarget", gameObject, "oncomplete", "LoadSceneByNum"));
	}
	
	void LoadScene(){
		// Leaving the cash shop scene notifies AdManager before loading.
		if(Application.loadedLevelName.Equals("CashShopScene"))
			AdManager.instance.LeftShop();
		Application.LoadLevel(newScene);
	}
	
	void LoadSceneByNum(){
		Application.LoadLevel(newSceneNum);
	}
}
