/*
 * Runs the exit popup. Start drops the popup in from 1.3 units above its resting local position
 * over 0.5 s while the SceneCover grows to full scale; the back button or Escape reverses both.
 * The slide-out names DestroyExitConfirmation as its completion method, which CustomTween relays
 * back here to re-enable the title screen and destroy the popup.
 */
using UnityEngine;

public class ExitConfirmation : MonoBehaviour {
	GameObject blackBgRef;
	
	// Use this for initialization
	void Start () {
		ProjectReferences.SoundManagerRef.AddFxSound("Pop-UpDown", 1.0f, false);
		blackBgRef = GameObject.Find("SceneCover");
		// originalPos is captured before the offset, so the tween returns to where the prefab was
		// placed.
		Vector3 originalPos = gameObject.transform.localPosition;
		gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y + 1.3f, gameObject.transform.localPosition.z);
		ProjectReferences.CustomTweenRef.CustomTweenType("MoveTo", gameObject, originalPos.x, originalPos.y, originalPos.z, 0.5f, iTween.EaseType.easeInExpo.ToString(), true, "OnCompleteTween", 0.0f, string.Empty);
		ProjectReferences.CustomTweenRef.CustomTweenType("ScaleTo", blackBgRef, 1.0f, 1.0f, 1.0f, 1.0f, iTween.EaseType.easeInOutExpo.ToString(), true, "OnCompleteTween", 0.0f, string.Empty);
	}
	
	// Update is called once per frame
	void Update () {
		if(ProjectReferences.ClickManagerRef.GetClickedObjName() == "Menu_Back" || Input.GetKeyDown(KeyCode.Escape)){
			ProjectReferences.SoundManagerRef.AddFxSound("ButtonBack", 1.0f, false);
			ProjectReferences.SoundManagerRef.AddFxSound("Pop-UpUp", 1.0f, false);
			Vector3 originalPos = gameObject.transform.localPosition;
			ProjectReferences.CustomTweenRef.CustomTweenType("MoveTo", gameObject, originalPos.x, originalPos.y + 1.3f, originalPos.z, 0.5f, iTween.EaseType.easeInExpo.ToString(), true, "DestroyExitConfirmation", 0.0f, string.Empty);
			// Disabling the component stops further input handling, while the slide-out tween, run
			// by iTween, keeps going. The rest of this frame's Update still executes.
			enabled = false;
			ProjectReferences.CustomTweenRef.CustomTweenType("ScaleTo", blackBgRef, 0.01f, 0.01f, 0.01f, 0.4f, iTween.EaseType.easeInBack.ToString(), true, "OnCompleteTween", 0.0f, string.Empty);
		}
		if(ProjectReferences.ClickManagerRef.GetClickedObjName() == "Menu_Buy"){
			ProjectReferences.SoundManagerRef.AddFxSound("ButtonForward", 1.0f, false);
			// Application.Quit is ignored in the editor, so only the log shows there.
			Application.Quit();
			Debug.Log ("QUIT");
		}
	}
	
	public void DestroyExitConfirmation(){
		// The title screen may be a scene object or an instantiated clone, so both names are
		// tried.
		if(GameObject.Find("TitleScreen")){
			GameObject.Find("TitleScreen").GetComponent<TitleScreenManager>().enabled = true;
		}
		else{
			GameObject.Find("TitleScreen(Clone)").GetComponent<TitleScreenManager>().enabled = true;
		}
		Destroy (gameObject);
	}
}
