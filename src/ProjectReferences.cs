/*
 * Static fields that scripts read and write instead of passing references around. They hold the
 * manager and camera references that GameManager.Awake sets, the interface, car and level that
 * AssetsLoader tracks, and game state and screen-request flags. Being static, the values outlive
 * any screen until some script overwrites them; nothing in this class resets them.
 */
using UnityEngine;

/// <summary>
/// Scene-wide references and game state shared by every script; GameManager fills the references in
/// Awake.
/// </summary>
public class ProjectReferences {

	public static GameManager GameManagerReference;
	public static AssetsLoader AssetsloaderReference;
	public static BlockerManager BlockerManagerReference;
	public static CameraManager CameraManagerReference;
	public static ClickManager ClickManagerRef;
	public static CustomTween CustomTweenRef;
	public static FacebookTest FacebookTestRef;
	public static InputManager InputManagerReference;
	public static SaveManager SaveManagerRef;
	public static SoundManager SoundManagerRef;
	public static TimerManager TimerManagerRef;
	public static UIManager UIManagerReference;

	public static GameObject MainCameraRef;
	public static GameObject LoadingTextRef;

	public static GameObject currentLoadedInterface;
	public static GameObject currentLoadedCar;
	public static string currentLoadedLevel;
	public static int currentProfile;

	public static bool backCameraIsActive;
	public static bool parkingComplete;
	public static float damage;
	public static string reason;

	public static bool showTitleScreen;
	public static bool showOptionsScreen;
}
