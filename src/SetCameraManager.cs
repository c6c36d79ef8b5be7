using UnityEngine;

/// <summary>
/// Camera setting panel opened from the HUD; its closing tween ends in DestroySetCameraInterface.
/// </summary>
public class SetCameraManager : MonoBehaviour {

	public void DestroySetCameraInterface(){
		ProjectReferences.UIManagerReference.setCameraPanelIsActive = false;
		ProjectReferences.UIManagerReference.EnableInterface();
		Destroy(gameObject);
	}
}
