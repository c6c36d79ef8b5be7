using UnityEngine;

public class GameCompleteManager : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	// The congratulations clip name depends on the current profile number.
	ProjectReferences.SoundManagerRef.AddFxSound("Character" + ProjectReferences.currentProfile + "_Congratulations", 1.0f, false);
	}
	
	// Update is called once per frame
	void Update () {
		if(ProjectReferences.ClickManagerRef.GetClickedObjName() != null){
			// Any clicked object whose name contains "BG" returns to the title screen.
			if(ProjectReferences.ClickManagerRef.GetClickedObjName().Contains("BG")){
				ProjectReferences.showTitleScreen = true;
			}
		}
	}
}
