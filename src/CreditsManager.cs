using UnityEngine;

public class CreditsManager : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// The null check avoids comparing when nothing was clicked; Escape also acts as Back.
		if(ProjectReferences.ClickManagerRef.GetClickedObjName() != null || Input.GetKeyDown(KeyCode.Escape)){
			if(ProjectReferences.ClickManagerRef.GetClickedObjName() == "Back" || Input.GetKeyDown(KeyCode.Escape)){
				ProjectReferences.SoundManagerRef.AddFxSound("ButtonBack", 1.0f, false);
				ProjectReferences.showOptionsScreen = true;
			}
		}
	}
}
