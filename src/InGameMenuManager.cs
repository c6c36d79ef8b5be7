using UnityEngine;

/// <summary>
/// In-game menu opened from the HUD; its closing tween ends in DestroyInGameMenu.
/// </summary>
public class InGameMenuManager : MonoBehaviour {

	public void DestroyInGameMenu(){
		ProjectReferences.UIManagerReference.menuPanelIsActive = false;
		ProjectReferences.UIManagerReference.EnableInterface();
		Destroy(gameObject);
	}
}
