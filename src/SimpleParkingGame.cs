using UnityEngine;

/// <summary>
/// Parking level: after the intro animation shows its dialogue; the animation also hides the cargo.
/// </summary>
public class SimpleParkingGame : MonoBehaviour {

	public string levelText;
	public string bossName;
	public GameObject cargo;

	public void AnimationComplete(){
		ProjectReferences.UIManagerReference.EnableDialogue(levelText, bossName);
	}

	public void MakeCargoDissapear(){
		cargo.SetActive(false);
	}
}
