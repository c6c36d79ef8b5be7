/*
 * Runs the share popup, using the same drop-in and slide-out animation as the exit confirmation.
 * Start shows the share panel when the save manager reports "ShowFacebook"; otherwise it shows the
 * wait panel, using the returned text as the number of hours. The buy button starts a Facebook
 * share, two other buttons open store links, and ClosePopup lets FacebookTest dismiss the popup
 * after a successful share.
 */
using UnityEngine;

public class FacebookNotAvailable : MonoBehaviour {
	GameObject blackBgRef;
	
	// Use this for initialization
	void Start () {
		ProjectReferences.SoundManagerRef.AddFxSound("Pop-UpDown", 1.0f, false);
		blackBgRef = GameObject.Find("SceneCover");
		
		Vector3 originalPos = gameObject.transform.localPosition;
		gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y + 1.3f, gameObject.transform.localPosition.z);
		ProjectReferences.CustomTweenRef.CustomTweenType("MoveTo", gameObject, originalPos.x, originalPos.y, originalPos.z, 0.5f, iTween.EaseType.easeInExpo.ToString(), true, "OnCompleteTween", 0.0f, string.Empty);
		ProjectReferences.CustomTweenRef.CustomTweenType("ScaleTo", blackBgRef, 1.0f, 1.0f, 1.0f, 1.0f, iTween.EaseType.easeInOutExpo.ToString(), true, "OnCompleteTween", 0.0f, string.Empty);
		// Only one of the two panels is deactivated. Both lookups must run while the panels are
		// still active, since GameObject.Find cannot locate inactive objects.
		if(ProjectReferences.SaveManagerRef.GetTimeDifference()== "ShowFacebook"){
			GameObject.Find("FbNotAvailable").SetActive(false);
		}else{
			GameObject.Find("FbAvailable").SetActive(false);
			// For example, a return of "3" gives "You have to wait 3 hours to share again".
			GameObject.Find("Menu_Wait").GetComponent<TextMesh>().text="You have to wait "+ProjectReferences.SaveManagerRef.GetTimeDifference() + " hours to share again";
		}
	}
	
	// Update is called once per frame
	void Update () {		
		if(ProjectReferences.ClickManagerRef.GetClickedObjName() == "Menu_Back" || Input.GetKeyDown(KeyCode.Escape)){
			ProjectReferences.SoundManagerRef.AddFxSound("ButtonBack", 1.0f, false);
			ProjectReferences.SoundManagerRef.AddFxSound("Pop-UpUp", 1.0f, false);
			Vector3 originalPos = gameObject.transform.localPosition;
			ProjectReferences.CustomTweenRef.CustomTweenType("MoveTo", gameObject, originalPos.x, originalPos.y + 1.3f, originalPos.z, 0.5f, iTween.EaseType.easeInExpo.ToString(), true, "DestroyFacebookNotAvailable", 0.0f, string.Empty);
			// Disabling after starting the tween keeps a second back press from stacking another
			// slide-out.
			enabled = false;
			ProjectReferences.CustomTweenRef.CustomTweenType("ScaleTo", blackBgRef, 0.01f, 0.01f, 0.01f, 0.4f, iTween.EaseType.easeInBack.ToString(), true, "OnCompleteTween", 0.0f, string.Empty);
		}
		if(ProjectReferences.ClickManagerRef.GetClickedObjName() == "Menu_Buy"){			
			ProjectReferences.FacebookTestRef.StartFbShare();
		}
		if(ProjectReferences.ClickManagerRef.GetClickedObjName() == "drag"){			
			Debug.Log("aaaa");
			Application.OpenURL("market://details?id=air.com.torlevik.A3ddragrace2");
		}
		if(ProjectReferences.ClickManagerRef.GetClickedObjName() == "scratch"){			
			Debug.Log("bbbbb");
			Application.OpenURL("market://details?id=air.com.almerel.scratchmycar");
		}
	}
	
	/// <summary>
	/// Uses the same close sequence as the back button, but without sounds;
	/// FacebookTest.ShareComplete calls it.
	/// </summary>
	public void ClosePopup(){
		Vector3 originalPos = gameObject.transform.localPosition;
		ProjectReferences.CustomTweenRef.CustomTweenType("MoveTo", gameObject, originalPos.x, originalPos.y + 1.3f, originalPos.z, 0.5f, iTween.EaseType.easeInExpo.ToString(), true, "DestroyFacebookNotAvailable", 0.0f, string.Empty);
		enabled = false;
		ProjectReferences.CustomTweenRef.CustomTweenType("ScaleTo", blackBgRef, 0.01f, 0.01f, 0.01f, 0.4f, iTween.EaseType.easeInBack.ToString(), true, "OnCompleteTween", 0.0f, string.Empty);
	}
	
	public void DestroyFacebookNotAvailable(){
		// The popup can sit over the upgrades screen or the in-game menu. Whichever is found is
		// restored, with upgrades checked first.
		if(GameObject.Find("Upgrades(Clone)")){
			GameObject.Find("Upgrades(Clone)").GetComponent<UpgradesManager>().enabled = true;
		}
		else if(GameObject.Find("InGameMenu(Clone)")){
			// Puts the in-game menu back at local position (0, 0, 1.2).
			GameObject.Find("InGameMenu(Clone)").transform.localPosition = new Vector3(0.0f, 0.0f, 1.2f);
		}
		Destroy (gameObject);		
	}	
}
