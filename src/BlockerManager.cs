using UnityEngine;

/// <summary>
/// Toggles one scene object named "AllAssetsBlocker"; both toggles throw if it was not found in
/// Start.
/// </summary>
public class BlockerManager : MonoBehaviour {

	private GameObject allAssetsBlockerRef;
	// Use this for initialization
	void Start () {
		allAssetsBlockerRef = GameObject.Find("AllAssetsBlocker"); 
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void ActivateAllAssetsBlocker(){
		allAssetsBlockerRef.SetActive(true);
	}
	public void DeactivateAllAssetsBlocker(){
		allAssetsBlockerRef.SetActive(false);
	}
}
