/*
 * Sells upgrades with the profile's coins, which Start reads. A click on "Coins_N" stores N, opens
 * the confirmation pop-up with N as both price and upgrade number, and disables this script.
 * BuyUpgrade then spends N coins, saves them, marks upgrade N bought for the profile and removes
 * its button.
 */
using UnityEngine;

/// <summary>
/// Upgrades screen: each "Coins_N" button buys upgrade N for N coins through the confirmation pop-up.
/// </summary>
public class UpgradesManager : MonoBehaviour {

	public int totalCoins;

	private int upgradeNumber;

	void Start () {
		totalCoins = ProjectReferences.SaveManagerRef.GetCoins(ProjectReferences.currentProfile);
		// Bought upgrades lose their button.
		foreach(Transform child in GetComponentsInChildren<Transform>()){
			// Substring(6) drops "Coins_", so "Coins_3" is checked as upgrade 3; a name that
			// doesn't end in a number makes int.Parse throw.
			if(child.name.StartsWith("Coins_") && PlayerPrefs.HasKey(UpgradeKey(int.Parse(child.name.Substring(6))))){
				Destroy(child.gameObject);
			}
		}
		UpdateCoinsText();
	}

	void Update () {
		string clickedName = ProjectReferences.ClickManagerRef.GetClickedObjName();
		if(clickedName != null && clickedName.StartsWith("Coins_")){
			upgradeNumber = int.Parse(clickedName.Substring(6));
			GameObject confirmation = Instantiate(Resources.Load("Interfaces/UpgradeConfirmation")) as GameObject;
			confirmation.transform.parent = ProjectReferences.MainCameraRef.transform;
			confirmation.transform.localPosition = new Vector3(0,0,1.2f);
			confirmation.transform.localEulerAngles = new Vector3(0, 180, 0);
			confirmation.GetComponent<UpgradeConfirmation>().CustonConstructorConfirmation(totalCoins, upgradeNumber, upgradeNumber);
			// UpgradeConfirmation enables this again when it closes.
			enabled = false;
		}
	}

	public void BuyUpgrade(){
		totalCoins -= upgradeNumber;
		ProjectReferences.SaveManagerRef.SaveCoins(totalCoins, ProjectReferences.currentProfile);
		PlayerPrefs.SetInt(UpgradeKey(upgradeNumber), 1);
		Destroy(GameObject.Find("Coins_" + upgradeNumber));
		UpdateCoinsText();
	}

	public void UpdateCoinsText(){
		// Each coin shows as 10000 in the current culture's currency with no decimals, so 5 coins
		// appear as $50,000 under a US culture.
		GameObject.Find("Menu_Coins").GetComponent<TextMesh>().text = (totalCoins * 10000).ToString("C0");
	}

	private string UpgradeKey(int upgrade){
		return "Upgrade" + upgrade + "_" + ProjectReferences.currentProfile;
	}
}
