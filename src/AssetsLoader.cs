using UnityEngine;

/// <summary>
/// Loads interfaces and the game behind the BlackForInterfaces cover: LoadInterface brings the cover,
/// the cover calls back when the screen is hidden.
/// </summary>
public class AssetsLoader : MonoBehaviour {

	private string interfaceToLoad;
	private GameObject loadedLevel;

	public void LoadInterface(string interfaceName){
		interfaceToLoad = interfaceName;
		ProjectReferences.BlockerManagerReference.ActivateAllAssetsBlocker();
		Instantiate(Resources.Load("Loading/BlackForInterfaces"));
	}

	public void BeginLoadinInterfaceProcess(){
		// A loaded game goes first, then the current interface.
		Destroy(loadedLevel);
		Destroy(ProjectReferences.currentLoadedCar);
		ProjectReferences.UIManagerReference.DisableInterface();
		ProjectReferences.CameraManagerReference.enabled = false;
		CleanLoadedInterface();

		BlackForInterfaces cover = GameObject.Find("BlackForInterfaces(Clone)").GetComponent<BlackForInterfaces>();
		if(interfaceToLoad == "Game"){
			cover.BeginLoadingLevel();
		}
		else{
			GameObject loadedInterface = Instantiate(Resources.Load("Interfaces/" + interfaceToLoad)) as GameObject;
			loadedInterface.transform.parent = ProjectReferences.MainCameraRef.transform;
			loadedInterface.transform.localPosition = new Vector3(0, 0, 1.2f);
			loadedInterface.transform.localEulerAngles = new Vector3(0, 180, 0);
			ProjectReferences.currentLoadedInterface = loadedInterface;
			cover.LoadingInterfaceComplete();
		}
	}

	public void BeginLoadingGame(){
		string levelName = ProjectReferences.GameManagerReference.levelToLoad;
		string carName = ProjectReferences.GameManagerReference.carToLoad;

		loadedLevel = Instantiate(Resources.Load("Levels/" + levelName)) as GameObject;
		ProjectReferences.currentLoadedLevel = levelName;

		// CameraManager tells some cars apart by this name, so it keeps no "(Clone)".
		ProjectReferences.currentLoadedCar = Instantiate(Resources.Load("Cars/" + carName)) as GameObject;
		ProjectReferences.currentLoadedCar.name = carName;

		ProjectReferences.CameraManagerReference.enabled = true;
	}

	public void CleanLoadedInterface(){
		Destroy(ProjectReferences.currentLoadedInterface);
	}
}
