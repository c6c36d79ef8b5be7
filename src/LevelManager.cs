using UnityEngine;

/// <summary>
/// Level root: a completed parking starts FinalAnimation, which then asks for the next level screen.
/// </summary>
public class LevelManager : MonoBehaviour {

	private bool levelComplete;

	void Update () {
		if(ProjectReferences.parkingComplete && !levelComplete){
			levelComplete = true;
			gameObject.AddComponent<FinalAnimation>();
		}
	}

	public void ShowNextLevel(){
		GameObject blackForGame = Instantiate(Resources.Load("Loading/BlackForGame")) as GameObject;
		blackForGame.GetComponent<BackForGame>().CustomConstructorBackForGame("ShowLevelComplete");
	}
}
