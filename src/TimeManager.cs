using UnityEngine;

/// <summary>
/// Pause state read by the cars and bots.
/// </summary>
public class TimeManager : MonoBehaviour {

	public static bool isPause;
}
