/*
 * Shows the car-upgrade confirmation pop-up. Start slides it down into place from 1.3 units above
 * and scales the SceneCover backdrop up to full size. CustonConstructorConfirmation sets the
 * message and removes whichever buttons do not apply. Update then reacts to Back, Buy or Shop.
 * Back and Buy slide the pop-up out, shrink the cover and name DestroyUpgradeConfirmation as the
 * completion target. That target re-enables the UpgradesManager and destroys the pop-up.
 */
using UnityEngine;

public class UpgradeConfirmation : MonoBehaviour {

	private GameObject blackBgRef;

	void Start () {
		
		ProjectReferences.SoundManagerRef.AddFxSound("Pop-UpDown",1, false);
		blackBgRef = GameObject.Find("SceneCover");
		
		// Keeps the final position, shifts the pop-up 1.3 units up and tweens it back, so it drops
		// in.
		Vector3 tempPoz = gameObject.transform.localPosition;
		gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x,
														 gameObject.transform.localPosition.y + 1.3f,
														 gameObject.transform.localPosition.z);
		
		//slide in
		ProjectReferences.CustomTweenRef.CustomTweenType("MoveTo", gameObject, 
															tempPoz.x, tempPoz.y, tempPoz.z,
																0.5f,
																iTween.EaseType.easeInExpo.ToString(),
																true, "OnCompleteTween", 0, string.Empty);
	
		//scale bg on	
		
		ProjectReferences.CustomTweenRef.CustomTweenType("ScaleTo", blackBgRef, 
															1, 1, 1,
																1f,
																iTween.EaseType.easeInOutExpo.ToString(),
																true, "OnCompleteTween", 0, string.Empty);
	}
	
	
	/// <summary>
	/// The branches are checked in order: an earlier upgrade still pending, then the player can
	/// afford it, then the player can't.
	/// </summary>
	public void CustonConstructorConfirmation(int totalCoins, int coins, int buttonNumber){
		
		Debug.Log("button Number" + buttonNumber);
		
		// For example, buttonNumber 3 with an object named Coins_2 still present shows "You need
		// upgrade 2 first" and removes both the Buy and Shop buttons.
		if(buttonNumber > 1 && GameObject.Find("Coins_" + (buttonNumber - 1) ) != null){
				
			GameObject.Find("Menu_Info").GetComponent<TextMesh>().text = "You need \nupgrade " + (buttonNumber - 1) + " first" ;
			Destroy(GameObject.Find("Menu_Buy"));
			Destroy(GameObject.Find("Menu_Shop"));
			
		}
		else
		if(totalCoins >= coins){                             
		
			Destroy(GameObject.Find("Menu_Shop"));		
			// Shown price is coins times 10000 formatted as currency under the current culture,
			// with no decimals.
			GameObject.Find("Menu_Info").GetComponent<TextMesh>().text = "Buy car upgrade \nfor " + ( coins * 10000).ToString("C0") + "?" ;
		}else{
			
			// The Buy button is removed, leaving only Back and Shop.
			GameObject.Find("Menu_Info").GetComponent<TextMesh>().text = "You need " + ( coins * 10000).ToString("C0") + ".\n\nYou can buy more\n from shop\n or replay a level";
			Destroy(GameObject.Find("Menu_Buy"));
		}
		
	}
	
	void Update ()
	{
				
		if (ProjectReferences.ClickManagerRef.GetClickedObjName() == "Menu_Back")
		{  
			ProjectReferences.SoundManagerRef.AddFxSound("ButtonBack",1, false);
			ProjectReferences.SoundManagerRef.AddFxSound("Pop-UpUp", 1, false);
			
			Vector3 tempPoz = gameObject.transform.localPosition;
				
			ProjectReferences.CustomTweenRef.CustomTweenType("MoveTo", gameObject, 
															tempPoz.x, tempPoz.y + 1.3f, tempPoz.z,
																0.5f,
																iTween.EaseType.easeInExpo.ToString(),
																true, "DestroyUpgradeConfirmation", 0, string.Empty);
			
			ProjectReferences.CustomTweenRef.CustomTweenType("ScaleTo", blackBgRef, 
															0.0100f, 0.0100f, 0.0100f,
																0.4f,
																iTween.EaseType.easeInBack.ToString(),
																true, "OnCompleteTween", 0, string.Empty);

			
			// Disabling stops Update, so no more clicks are handled while the close tween runs.
			enabled = false;
		}
		
		
		if (ProjectReferences.ClickManagerRef.GetClickedObjName() == "Menu_Buy")
		{
			
			ProjectReferences.SoundManagerRef.AddFxSound("UpgradeConfirmation", 1, false);
			Vector3 tempPoz = gameObject.transform.localPosition;
				
			ProjectReferences.CustomTweenRef.CustomTweenType("MoveTo", gameObject, 
															tempPoz.x, tempPoz.y + 1.3f, tempPoz.z,
																0.5f,
																iTween.EaseType.easeInExpo.ToString(),
																true, "DestroyUpgradeConfirmation", 0, string.Empty);
			
			enabled = false;
																
			ProjectReferences.CustomTweenRef.CustomTweenType("ScaleTo", blackBgRef, 
															0.0100f, 0.0100f, 0.0100f,
																0.4f,
																iTween.EaseType.easeInBack.ToString(),
																true, "OnCompleteTween", 0, string.Empty);		
			// Runs right after the close tweens start, before the pop-up is destroyed.
			GameObject.Find("Upgrades(Clone)").GetComponent<UpgradesManager>().BuyUpgrade();
		}
		
		if (ProjectReferences.ClickManagerRef.GetClickedObjName() == "Menu_Shop")
		{   
			
			// Opens a separate panel in front of the camera and destroys the pop-up at once,
			// without the slide-out or cover tweens used by Back and Buy.
			GameObject prefabImageAd = Instantiate(Resources.Load("Interfaces/FacebookNotAvailable")) as GameObject;
			
				
			prefabImageAd.transform.parent = ProjectReferences.MainCameraRef.transform;
				
			prefabImageAd.transform.localPosition = new Vector3(0,0,1.2f);
				
			prefabImageAd.transform.localEulerAngles = new Vector3(0, 180, 0);
			

			Destroy(gameObject);
			
			
		}
		
	}
	
	/// <summary>
	/// The UpgradesManager on "Upgrades(Clone)" is turned back on before the pop-up goes away.
	/// </summary>
	public void DestroyUpgradeConfirmation()
	{
		GameObject.Find("Upgrades(Clone)").GetComponent<UpgradesManager>().enabled = true;
		Destroy(gameObject);
	}
}
