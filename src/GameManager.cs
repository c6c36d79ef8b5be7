/*
 * Sets up the shared references once, then turns screen requests into loads. Awake fills
 * ProjectReferences from the scene's components and named objects. Start raises the title-screen
 * flag. Each Update clears any raised flag and calls AssetsLoader.LoadInterface for it, so a
 * request that any script sets is served on the next Update, and two requests raised in one frame
 * are both loaded.
 */
using UnityEngine;

/// <summary>
/// Holds the scene's choices (car, level, platform), wires ProjectReferences and loads the screens
/// that other scripts ask for through the show flags.
/// </summary>
public class GameManager : MonoBehaviour {

	public string carToLoad;
	public string levelToLoad;
	public bool isPc;

	/// <summary>
	/// Awake runs before any Start, so other scripts can rely on these references from their Start
	/// on.
	/// </summary>
	void Awake () {
		ProjectReferences.GameManagerReference = this;
		ProjectReferences.AssetsloaderReference = FindObjectOfType<AssetsLoader>();
		ProjectReferences.BlockerManagerReference = FindObjectOfType<BlockerManager>();
		ProjectReferences.CameraManagerReference = FindObjectOfType<CameraManager>();
		ProjectReferences.ClickManagerRef = FindObjectOfType<ClickManager>();
		ProjectReferences.CustomTweenRef = FindObjectOfType<CustomTween>();
		ProjectReferences.FacebookTestRef = FindObjectOfType<FacebookTest>();
		ProjectReferences.InputManagerReference = FindObjectOfType<InputManager>();
		ProjectReferences.SaveManagerRef = FindObjectOfType<SaveManager>();
		ProjectReferences.SoundManagerRef = FindObjectOfType<SoundManager>();
		ProjectReferences.TimerManagerRef = FindObjectOfType<TimerManager>();
		ProjectReferences.UIManagerReference = FindObjectOfType<UIManager>();

		ProjectReferences.MainCameraRef = GameObject.Find("Main Camera");
		ProjectReferences.LoadingTextRef = GameObject.Find("LoadingText");
		ProjectReferences.LoadingTextRef.SetActive(false);
	}

	void Start () {
		ProjectReferences.showTitleScreen = true;
	}

	void Update () {
		if(ProjectReferences.showTitleScreen){
			// Each flag is cleared before its load, so one request loads its screen once.
			ProjectReferences.showTitleScreen = false;
			ProjectReferences.AssetsloaderReference.LoadInterface("TitleScreen");
		}
		if(ProjectReferences.showOptionsScreen){
			ProjectReferences.showOptionsScreen = false;
			ProjectReferences.AssetsloaderReference.LoadInterface("TitleScreenSettings");
		}
	}
}
