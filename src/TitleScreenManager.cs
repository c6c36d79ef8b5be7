using UnityEngine;

/// <summary>
/// Title screen input: Escape opens the exit confirmation, which enables this again when it closes.
/// </summary>
public class TitleScreenManager : MonoBehaviour {

	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
			GameObject exitConfirmation = Instantiate(Resources.Load("Interfaces/ExitConfirmation")) as GameObject;
			exitConfirmation.transform.parent = ProjectReferences.MainCameraRef.transform;
			exitConfirmation.transform.localPosition = new Vector3(0,0,1.2f);
			exitConfirmation.transform.localEulerAngles = new Vector3(0, 180, 0);
			enabled = false;
		}
	}
}
