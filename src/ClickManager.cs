/*
 * Samples pointer input once per frame and publishes it through getters. A ray from the main
 * camera through the mouse or the first touch is cast against layer mask 256, and the first
 * collider hit becomes the hovered object. Releasing the mouse button or ending a touch over that
 * collider records it as clicked. Every field is cleared at the start of Update, so results hold
 * for one frame only.
 */
using UnityEngine;

public class ClickManager : MonoBehaviour {
	
	string clickedObject;
	string hoverObject;
	
	bool touchClicked = false;
	bool touchPressed = false;
	bool touchStarted = false;
	
	GameObject clickedGameObject = null;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		clickedGameObject = null;
		clickedObject = null;
		hoverObject = null;
		
		touchStarted = false;
		touchPressed = false;
		touchClicked = false;
		
		// Desktop and editor platforms use the mouse. Editors also run the touch branch below,
		// which can overwrite these results when a touch is present.
		if(Application.platform == RuntimePlatform.OSXWebPlayer ||
			Application.platform == RuntimePlatform.OSXDashboardPlayer ||
			Application.platform == RuntimePlatform.WindowsWebPlayer ||
			Application.platform == RuntimePlatform.WindowsPlayer ||
			Application.platform == RuntimePlatform.WindowsEditor ||
			Application.platform == RuntimePlatform.OSXEditor ||
			Application.platform == RuntimePlatform.OSXPlayer){
			Ray ray1 = ProjectReferences.MainCameraRef.camera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit1;
			if(Physics.Raycast(ray1, out hit1, Mathf.Infinity, 256)){
				// GetButton is true on every frame the button is held, so touchStarted stays set
				// while it is down over a collider, not only on the press frame.
				if (Input.GetButton("Fire1")){
					touchStarted = true;
				}				
				if (Input.GetButtonUp("Fire1")){
					clickedGameObject = hit1.collider.gameObject;
					clickedObject = hit1.collider.name;
					touchClicked = true;
				}
				hoverObject = hit1.collider.name;
				// Set on any frame the ray hits, pressed or not. ButtonHovered returns this flag,
				// while ButtonPressed returns touchStarted.
				touchPressed = true;
			}
		}
		
		if(Application.platform == RuntimePlatform.Android ||
			Application.platform == RuntimePlatform.IPhonePlayer ||
			Application.platform == RuntimePlatform.WindowsEditor ||
			Application.platform == RuntimePlatform.OSXEditor){
			if (Input.touchCount > 0){
				// Only the first touch is read; other fingers are ignored.
				Touch touch = Input.GetTouch(0);
				Ray ray = ProjectReferences.MainCameraRef.camera.ScreenPointToRay(Input.GetTouch(0).position);
				RaycastHit hit;
				if(Physics.Raycast (ray, out hit, Mathf.Infinity, 256)){
					if (touch.phase == TouchPhase.Began){
						touchStarted = true;
					}
					if (touch.phase == TouchPhase.Ended){
						clickedGameObject = hit.collider.gameObject;
						clickedObject = hit.collider.name;
						touchClicked = true;
					}
					hoverObject = hit.collider.name;
					touchPressed = true;
				}
			}
		}
	}
	
	public GameObject GetClickedGameObject(){
		return clickedGameObject;
	}
	
	public string GetClickedObjName(){
		return clickedObject;
	}
	
	public string GetHoverObjectName(){
		return hoverObject;
	}
	
	public bool ButtonClicked(){
		return touchClicked;
	}
	
	public bool ButtonHovered(){
		return touchPressed;
	}
	
	public bool ButtonPressed(){
		return touchStarted;
	}	
}
