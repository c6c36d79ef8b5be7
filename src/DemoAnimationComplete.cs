/*
 * Forwards end-of-animation calls to objToDestroy's parking-game component and swallows any
 * exception raised when that component or reference is missing.
 */
using UnityEngine;

public class DemoAnimationComplete : MonoBehaviour {
	public GameObject objToDestroy;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void DestroyCargo(){
		try{
			objToDestroy.GetComponent<SimpleParkingGame>().MakeCargoDissapear();
		}
		catch{
		}
	}
	
	public void AnimationComplete(){
		Debug.Log ("DemoAnimationComplete");
		// Destroy takes effect at the end of the frame, so the calls below still run. Both game
		// types are tried, and the absent one fails silently.
		Destroy (gameObject);
		try{
			objToDestroy.GetComponent<SimpleParkingGame>().AnimationComplete();
		}
		catch{
		}
		try{
			objToDestroy.GetComponent<TimeBasedParkingGame>().AnimationComplete();
		}
		catch{
		}
	}
}
