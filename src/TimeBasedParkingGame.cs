using UnityEngine;

/// <summary>
/// Parking level against the clock: after the intro animation shows its dialogue.
/// </summary>
public class TimeBasedParkingGame : MonoBehaviour {

	public string levelText;
	public string bossName;

	public void AnimationComplete(){
		ProjectReferences.UIManagerReference.EnableDialogue(levelText, bossName);
	}
}
