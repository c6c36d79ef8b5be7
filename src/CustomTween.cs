/*
 * Wraps iTween calls. Each method packs its arguments into a Hashtable of iTween options, picks
 * the iTween function from a tween-type string, and starts it on the given object. Every tween
 * ignores Time.timeScale and names this component's own GameObject as the oncomplete target, so
 * the method named in OnCompleteMethod is looked up here. The private relay methods below each
 * find an instantiated prefab by its "(Clone)" name and forward the call to that object's
 * component. For example, a popup sliding away with "DestroyExitConfirmation" reaches
 * ExitConfirmation.DestroyExitConfirmation this way.
 */
using UnityEngine;
using System.Collections;


public class CustomTween : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	//custom tween method
	//tweens the given gameobject with the given position and scale, with the specified time in seconds, with the specified easetype, the specific oncompemethod, delay time
	//and a name	
	internal bool CustomTweenType(
			string tweenType = "MoveTo", 
			GameObject objToTween = null,
			float customX = 1, float customY = 1, float customZ = 0.01f, 
			float customTime = 1, 
			string easeType = "linear", 
			bool isLocal = false,
			string OnCompleteMethod = "OnCompleteTween",
			float customTweenDelay = 0,
			string customTweenName = ""
			 )
	{
		// The same x, y and z values serve as position, scale or rotation, depending on which
		// iTween call the switch picks. islocal applies them in the parent's space.
		Hashtable customTweenParameters = new Hashtable();
		customTweenParameters.Add("x", customX);			
		customTweenParameters.Add("y", customY);			
		customTweenParameters.Add("z", customZ);			
		customTweenParameters.Add("time", customTime);			
		// Ignoring the time scale lets these tweens play while Time.timeScale is zero.
		customTweenParameters.Add("ignoretimescale", true);			
		customTweenParameters.Add("delay", customTweenDelay);			
		customTweenParameters.Add("name", customTweenName);			
		customTweenParameters.Add("easetype", easeType);			
		customTweenParameters.Add("islocal", isLocal);			
		customTweenParameters.Add("oncomplete", OnCompleteMethod);			
		// The callback target is the CustomTween object, not objToTween, so OnCompleteMethod must
		// name one of this class's methods.
		customTweenParameters.Add("oncompletetarget", gameObject);			
		
		switch(tweenType){
			case "MoveTo":
			iTween.MoveTo(objToTween, customTweenParameters);
			return true;
			case "ScaleTo":
			iTween.ScaleTo(objToTween, customTweenParameters);
			return true;
			case "MoveFrom":
			iTween.MoveFrom(objToTween, customTweenParameters);
			return true;
			case "ScaleFrom":
			iTween.ScaleFrom(objToTween, customTweenParameters);
			return true;
			case "RotateTo":
			iTween.RotateTo(objToTween, customTweenParameters);
			return true;
			case "RotateFrom":
			iTween.RotateFrom(objToTween, customTweenParameters);
			return true;
			case "RotateBy":
			iTween.RotateBy(objToTween, customTweenParameters);
			return true;
			// An unknown tweenType still runs a MoveTo with the same parameters. The false return
			// only signals that the name did not match.
			default:
			iTween.MoveTo(objToTween, customTweenParameters);
			return false;
		}
	}
	
	
	//allow us to move a gameobject trough a custom path
	internal void CustomMoveTo(
			Vector3[] customPath,
			GameObject objToTween = null,
			float customTime = 1, 
			string easeType = "linear", 
			string OnCompleteMethod = "OnCompleteTween"
			 )
	{
		Hashtable customTweenParameters = new Hashtable();
		//check if the path has only one element
		if(customPath.Length == 1){
			customTweenParameters.Add("position", customPath[0]);	
		}
		else{
			customTweenParameters.Add("path", customPath);				
		}
		customTweenParameters.Add("time", customTime);			
		customTweenParameters.Add("ignoretimescale", true);			
		customTweenParameters.Add("easetype", easeType);			
		customTweenParameters.Add("oncomplete", OnCompleteMethod);			
		customTweenParameters.Add("oncompletetarget", gameObject);			
		iTween.MoveTo(objToTween, customTweenParameters);
	}
	
	//custom tween method for fading objects
	internal bool CustomFadeType(
			string tweenType = "FadeTo", 
			GameObject objToTween = null,
			float customAlpha = 1,
			float customTime = 1, 
			string easeType = "linear", 
			string OnCompleteMethod = "OnCompleteTween",
			float customTweenDelay = 0,
			string customTweenName = ""
			 )
	{
		Hashtable customTweenParameters = new Hashtable();
		customTweenParameters.Add("alpha", customAlpha);			
		customTweenParameters.Add("time", customTime);			
		customTweenParameters.Add("ignoretimescale", true);			
		customTweenParameters.Add("delay", customTweenDelay);			
		customTweenParameters.Add("name", customTweenName);			
		customTweenParameters.Add("easetype", easeType);
		customTweenParameters.Add("oncomplete", OnCompleteMethod);			
		customTweenParameters.Add("oncompletetarget", gameObject);
		
		switch(tweenType){
			case "FadeTo":
			iTween.FadeTo(objToTween, customTweenParameters);
			return true;
			case "FadeFrom":
			iTween.FadeFrom(objToTween, customTweenParameters);
			return true;
			// Unlike CustomTweenType, an unknown fade type starts no tween at all.
			default:
			return false;
		}
	}	
	
	//custom tween method for changing the color of a particular gameobject
	internal bool CustomColorTween(
			Color customColor,
			string tweenType = "ColorTo", 
			GameObject objToTween = null,
			float customTime = 1, 
			string easeType = "linear", 
			string OnCompleteMethod = "OnCompleteColorTween",
			string name = ""
			 )
	{
		Hashtable customTweenParameters = new Hashtable();
		customTweenParameters.Add("color", customColor);	
		customTweenParameters.Add("time", customTime);	
		// Colour tweens always wait a fixed 0.05 seconds before starting; this method takes no
		// delay parameter.
		customTweenParameters.Add("delay", 0.05f);		
		customTweenParameters.Add("ignoretimescale", true);		
		customTweenParameters.Add("easetype", easeType);		
		customTweenParameters.Add("oncomplete", OnCompleteMethod);	
		customTweenParameters.Add("oncompletetarget", gameObject);	
		customTweenParameters.Add("name", name);			
		switch(tweenType){
			case "ColorTo":
			iTween.ColorTo(objToTween, customTweenParameters);
			return true;
			case "ColorFrom":
			iTween.ColorFrom(objToTween, customTweenParameters);
			return true;
			default:
			iTween.ColorTo(objToTween, customTweenParameters);
			return false;
		}
	}		
	
	//method that will be called when the tween has ended
	private void OnCompleteTween(){
		
	}
	
	/// <summary>
	/// Each relay depends on GameObject.Find, which only sees active objects, so the named clone
	/// must be active when the tween ends.
	/// </summary>
	private void DestroySetCameraInterface(){
		GameObject.Find("SetCameraPanel(Clone)").GetComponent<SetCameraManager>().DestroySetCameraInterface();
	}
	
	private void DestroyInGameMenu(){
		GameObject.Find("InGameMenu(Clone)").GetComponent<InGameMenuManager>().DestroyInGameMenu();
	}
	
	private void DestroyTitleScreenSettings(){
		GameObject.Find("TitleScreenSettings(Clone)").GetComponent<TitleScreenSettings>().DestroyTitleScreenSettings();
	}
	
	private void DestroyUpgradeConfirmation(){
		GameObject.Find("UpgradeConfirmation(Clone)").GetComponent<UpgradeConfirmation>().DestroyUpgradeConfirmation();
	}
	
	private void DestroyResetConfirmation(){
		GameObject.Find("ResetConfirmation(Clone)").GetComponent<ResetConfirmation>().DestroyResetConfirmation();
	}
	
	/// <summary>
	/// These relays let a tween on the cover object trigger the next step on that object's own
	/// component once it finishes.
	/// </summary>
	private void ReadyForLoading(){
		GameObject.Find("BlackForInterfaces(Clone)").GetComponent<BlackForInterfaces>().ReadyForLoading();
	}	
	
	/// <summary>
	/// The BlackForGame object carries a BackForGame component. Four relays share it and differ
	/// only in the method they forward.
	/// </summary>
	private void CanRemoveGame(){
		GameObject.Find("BlackForGame(Clone)").GetComponent<BackForGame>().CanRemoveGame();
	}		
	
	private void CanRestartGame(){
		GameObject.Find("BlackForGame(Clone)").GetComponent<BackForGame>().CanRestartGame();
	}		
	
	private void MissionFailed(){
		GameObject.Find("BlackForGame(Clone)").GetComponent<BackForGame>().MissionFailed();
	}		
	
	private void ShowLevelComplete(){
		GameObject.Find("BlackForGame(Clone)").GetComponent<BackForGame>().ShowLevelComplete();
	}		
	
	private void DestroyBackForInterfaces(){
		GameObject.Find("BlackForInterfaces(Clone)").GetComponent<BlackForInterfaces>().DestroyBackForInterfaces();
	}		
	
	private void StartLoadingLevel(){
		GameObject.Find("BlackForInterfaces(Clone)").GetComponent<BlackForInterfaces>().StartLoadingLevel();
	}		
	
	private void DestroyExitConfirmation(){
		GameObject.Find("ExitConfirmation(Clone)").GetComponent<ExitConfirmation>().DestroyExitConfirmation();
	}		
	
	private void DestroyFacebookNotAvailable(){
		GameObject.Find("FacebookNotAvailable(Clone)").GetComponent<FacebookNotAvailable>().DestroyFacebookNotAvailable();
	}			
}
