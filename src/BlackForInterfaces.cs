/*
 * Runs a screen transition object through a fixed sequence. Start tweens it to x 2.6 with
 * ReadyForLoading named as the next step; that method shows the loading text and raises a flag.
 * The next Update turns the flag into StartLoadingInterface, which destroys the in-game transition
 * object, flips and moves this one to x -2.6 and starts the asset loader. LoadingInterfaceComplete
 * or BeginLoadingLevel then hide the text and tween back to x 2.6. Either path ends in a method
 * that clears the asset blocker and destroys this object.
 */
using UnityEngine;

public class BlackForInterfaces : MonoBehaviour {

	/// <summary>
	/// Raised by ReadyForLoading and cleared by Update right after use, so loading starts from
	/// Update and runs once per raise.
	/// </summary>
	private bool readyForLoading;
	void Start () {
		Vector3 newCameraPosition = new Vector3(2.6f,0f,-4.2f);
		ProjectReferences.CustomTweenRef.CustomTweenType("MoveTo",gameObject,newCameraPosition.x,newCameraPosition.y,newCameraPosition.z, 0.5f, iTween.EaseType.linear.ToString(), false, "ReadyForLoading", 0, string.Empty);
	}
	
	void Update () {
		if(readyForLoading){
			StartLoadingInterface();
			readyForLoading = false;
		}
	}
	public void ReadyForLoading(){
	
		// The loading text is shown unless the loaded interface is named Upgrades(Clone) or
		// TestDrive(Clone); with no interface loaded it is always shown.
		if(ProjectReferences.currentLoadedInterface){
			if(ProjectReferences.currentLoadedInterface.name != "Upgrades(Clone)" && ProjectReferences.currentLoadedInterface.name != "TestDrive(Clone)"){
			Debug.Log("AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA" + ProjectReferences.currentLoadedInterface);
			ProjectReferences.LoadingTextRef.SetActive(true);
			}
		}else{
			Debug.Log("AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA" + ProjectReferences.currentLoadedInterface);
			ProjectReferences.LoadingTextRef.SetActive(true);
		}
		readyForLoading = true;
	}
	public void StartLoadingInterface(){
		Destroy(GameObject.Find("BlackForGame(Clone)"));
		// Turning 180 degrees on y and z faces the object the other way before it is placed on the
		// opposite side at x -2.6.
		gameObject.transform.localEulerAngles = new Vector3(0,180,180);
		gameObject.transform.position = new Vector3(-2.6f,0f,-4.2f);
		ProjectReferences.AssetsloaderReference.BeginLoadinInterfaceProcess();
	}
	public void LoadingInterfaceComplete(){
		Debug.Log ("BBBBBBBBBBBBBBBBBBBBBBBBBBBBBB");
		ProjectReferences.LoadingTextRef.SetActive(false);
		Vector3 newCameraPosition = new Vector3(2.6f,0f,-4.2f);
		ProjectReferences.CustomTweenRef.CustomTweenType("MoveTo",gameObject,newCameraPosition.x,newCameraPosition.y,newCameraPosition.z, 0.5f, iTween.EaseType.linear.ToString(), false, "DestroyBackForInterfaces", 0, string.Empty);
	}
	public void DestroyBackForInterfaces(){
				ProjectReferences.BlockerManagerReference.DeactivateAllAssetsBlocker();
		Destroy(gameObject);

	}

   internal void BeginLoadingLevel()
   {
      Debug.Log("CCCCCCCCCCCCCCCCCCCC");
      ProjectReferences.LoadingTextRef.SetActive(false);
      Vector3 newCameraPosition = new Vector3(2.6f, 0f, -4.2f);
      ProjectReferences.CustomTweenRef.CustomTweenType("MoveTo", gameObject, newCameraPosition.x, newCameraPosition.y, newCameraPosition.z, 1f, iTween.EaseType.linear.ToString(), false, "StartLoadingLevel", 0, string.Empty);
   }

   public void StartLoadingLevel()
   {
      ProjectReferences.AssetsloaderReference.BeginLoadingGame();
      ProjectReferences.BlockerManagerReference.DeactivateAllAssetsBlocker();
      Destroy(gameObject);
   }
}
