/*
 * Breaks the trailer hinge once its angle reaches ±90 degrees and ends the run a single time.
 * Outside "Level_0" a failure screen follows after one second; in "Level_0" a restart cover
 * appears at once.
 */
using UnityEngine;

public class DetachTrailer : MonoBehaviour {
	
	HingeJoint hingeJointRef;
	bool stopGame;
	
	// Use this for initialization
	void Start () {
		hingeJointRef = gameObject.GetComponent<HingeJoint>();
	}
	
	// Update is called once per frame
	void Update () {
		if(stopGame == false){
			// stopGame makes this check fire only once.
			if(hingeJointRef.angle <= -90f || hingeJointRef.angle >= 90f){
				hingeJointRef.connectedBody = null;
				stopGame = true;
				if(ProjectReferences.GameManagerReference.levelToLoad != "Level_0"){
					// EndGame cancels all invokes on its first call, so the repeat never happens.
					InvokeRepeating("EndGame", 1f, 1f);
				}
				else{
					GameObject backForGame = Instantiate(Resources.Load("Loading/BlackForGame")) as GameObject;
					backForGame.GetComponent<BackForGame>().CustomConstructorBackForGame("CanRestartGame");
					ProjectReferences.SoundManagerRef.engineAudioSource.clip = null;
				}
			}
		}
	}
	
	private void EndGame(){
		CancelInvoke();
		ProjectReferences.reason = "You lost the trailer";
		GameObject backForGame = Instantiate(Resources.Load("Loading/BlackForGame")) as GameObject;
		backForGame.GetComponent<BackForGame>().CustomConstructorBackForGame("MissionFailed");
		enabled = false;
	}
}
