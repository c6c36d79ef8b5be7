/*
 * Drives the Facebook share flow across frames with flags. StartFbShare initialises the SDK,
 * OnInitComplete sets isInit, and the next Update either requests a login or marks the user logged
 * in. Once isLogedIn and FB.IsLoggedIn are both true, Update posts one feed story. A successful
 * post adds a coin to the current profile and saves the share time.
 */
using UnityEngine;
using Facebook;
public class FacebookTest : MonoBehaviour {
	bool isInit;
	bool isLogedIn;
	string logMessage;
	public string aaaa = string.Empty;

	// Use this for initialization
	void Start () {
	}	
	// Update is called once per frame
	void Update () {
		// Both flags are required. isLogedIn is cleared right after posting, so one login yields
		// one feed post.
		if (isLogedIn && FB.IsLoggedIn) {
			logMessage += "\nUser Loged In";
			FB.Feed(
				link:"https://play.google.com/store/apps/details?id=com.torlevik.americantruck",
				linkName:"3D American Truck",
				linkCaption:"Download 3D American Truck on Google Play for Free",
				linkDescription: "Play the newest truck parking game  on Android and enjoy the high quality of the 3D graphics as you unlock three different construction missions in a total of 30 levels.",
				picture:"http://www.thealmerel.com/3d-american-truck/icons/icon_200x200.png",
				callback: PostCallback
                );
            isLogedIn = false;
		}
		
		if(isInit){
			if (!FB.IsLoggedIn) {
				// Clearing isInit stops a login request from being sent every frame. LoginCallback
				// sets isLogedIn only on success.
				FB.Login ("email,publish_actions", LoginCallback);
				isInit = false;
			}
			else{
				isInit = false;
				isLogedIn = true;
			}
		}
	}
	
	private void OnInitComplete() {    
		// after the SDK is initialized, you can do facebook implementation including Login,Feed.	
		logMessage += "\nFB.Init completed: Is user logged in? " + FB.IsLoggedIn;
		Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
		isInit = true;		
	}
	private void LoginCallback(FBResult result) {
		if (result.Error != null){
        	logMessage += "\nError Response:\n" + result.Error;
		}else if (!FB.IsLoggedIn) {
			logMessage += "\nLogin cancelled by Player";
        }else {
			logMessage += "login success";
			logMessage += "\n" + result.Text;
			isLogedIn = true;
        }
	}	
	
	private void PostCallback(FBResult result) {
        if (result.Error != null){
        	logMessage += "Error Response:\n" + result.Error;
		}else{
			logMessage += "Success Response:\n" + result.Text;
			// Reads, increments and saves the coin count, so each successful post gives exactly
			// one coin.
			int nrOfCoins=ProjectReferences.SaveManagerRef.GetCoins(ProjectReferences.currentProfile);
            nrOfCoins++;
			ProjectReferences.SaveManagerRef.SaveCoins(nrOfCoins, ProjectReferences.currentProfile);
			//Save time 
			ProjectReferences.SaveManagerRef.SaveTime();
		}
    }	
	
	/// <summary>
	/// Gives the same reward as PostCallback, then closes the popup and refreshes the upgrades
	/// screen's coin total if that screen is open.
	/// </summary>
	public void ShareComplete(){
		int nrOfCoins=ProjectReferences.SaveManagerRef.GetCoins(ProjectReferences.currentProfile);
            nrOfCoins++;
			ProjectReferences.SaveManagerRef.SaveCoins(nrOfCoins, ProjectReferences.currentProfile);
		//Save time 
		ProjectReferences.SaveManagerRef.SaveTime();
		GameObject.Find("FacebookNotAvailable(Clone)").GetComponent<FacebookNotAvailable>().ClosePopup();
		if(GameObject.Find("Upgrades(Clone)")){
			GameObject.Find("Upgrades(Clone)").GetComponent<UpgradesManager>().totalCoins++;
			GameObject.Find("Upgrades(Clone)").GetComponent<UpgradesManager>().UpdateCoinsText();
		}
	}
	
	public void StartFbShare(){
		Debug.Log("Share on facebook");
			FB.Init (OnInitComplete);
	}
}
