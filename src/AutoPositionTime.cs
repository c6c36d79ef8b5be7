using UnityEngine;

/// <summary>
/// Shows the level clock in its GUIText while the HUD is up; UIManager enables and disables it.
/// </summary>
public class AutoPositionTime : MonoBehaviour {

	void Update () {
		guiText.text = "Time: " + (int)ProjectReferences.TimerManagerRef.GetFloatTime();
	}
}
