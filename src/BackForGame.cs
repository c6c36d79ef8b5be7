using UnityEngine;

/// <summary>
/// Black cover over a running game; once it has slid in, the named method loads the next screen.
/// </summary>
public class BackForGame : MonoBehaviour {

	public void CustomConstructorBackForGame(string method){
		Vector3 newCameraPosition = new Vector3(2.6f,0f,-4.2f);
		ProjectReferences.CustomTweenRef.CustomTweenType("MoveTo",gameObject,newCameraPosition.x,newCameraPosition.y,newCameraPosition.z, 0.5f, iTween.EaseType.linear.ToString(), false, method, 0, string.Empty);
	}

	public void MissionFailed(){
		ProjectReferences.AssetsloaderReference.LoadInterface("MissionFailed");
	}

	public void ShowLevelComplete(){
		ProjectReferences.AssetsloaderReference.LoadInterface("LevelComplete");
	}

	public void CanRemoveGame(){
		ProjectReferences.AssetsloaderReference.LoadInterface("TitleScreen");
	}

	public void CanRestartGame(){
		ProjectReferences.AssetsloaderReference.LoadInterface("Game");
	}
}
