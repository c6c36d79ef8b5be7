using UnityEngine;

/// <summary>
/// Level clock: counts seconds from StartTimer while the game is not paused.
/// </summary>
public class TimerManager : MonoBehaviour {

	private bool timerStarted;
	private float currentTime;

	void Update () {
		if(timerStarted && !TimeManager.isPause){
			currentTime += Time.deltaTime;
		}
	}

	public void StartTimer(){
		currentTime = 0;
		timerStarted = true;
	}

	public float GetFloatTime(){
		return currentTime;
	}
}
