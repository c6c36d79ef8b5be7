/*
 * Plays the level-complete sequence. Start picks a character voice line from the finish time and
 * damage. Update then orbits the camera one full turn around its target over five seconds before
 * showing the next level.
 */
using UnityEngine;

public class FinalAnimation : MonoBehaviour {
	float animationLength;
	float currentTime;
	float angle;
	int levelNumber;
    /// <summary>
    /// Indexed by level number; index 0 is used when the number cannot be parsed.
    /// </summary>
    float[] targetTime = new float[31]{0, 120, 120, 120, 120, 120, 110, 100, 100, 110, 100, 90, 130, 100, 180, 130, 90, 120, 150, 110, 140, 110, 110, 130, 70, 100,  130, 90, 90, 130, 150};
                                                    //  1    2    3    4    5  6    7    8    9    10   11   12  13   14  15   16   17  18   19   20   21   22   23   24  25   26   27   28  29   30                                                

	// Use this for initialization
	void Start () {
		animationLength = 5.0f;
		currentTime = 0.0f;
		// 360 / 5 gives 72 degrees per second, one full circle over animationLength.
		angle = 360.0f/animationLength;
		levelNumber=0;
        // Parses the number after the underscore, so "Level_12" gives 12 and a target of 130.
        // Without an underscore the parse fails and levelNumber becomes 0.
        int.TryParse(ProjectReferences.currentLoadedLevel.Substring(ProjectReferences.currentLoadedLevel.IndexOf("_")+1), out levelNumber);
        if (ProjectReferences.TimerManagerRef.GetFloatTime() < targetTime[levelNumber]) {

            if (ProjectReferences.damage > 50.0f)
            {
                int nrOfSounds = 0;
                if (ProjectReferences.currentProfile == 0) { nrOfSounds = 2; }
                if (ProjectReferences.currentProfile == 1) { nrOfSounds = 2; }
                if (ProjectReferences.currentProfile == 2) { nrOfSounds = 1; }
                // Integer Random.Range excludes the upper bound, so profiles 0 and 1 pick clip 1
                // or 2, and profile 2 always gets clip 1.
                int random = Random.Range(1, nrOfSounds + 1);
                ProjectReferences.SoundManagerRef.AddFxSound("Character" + ProjectReferences.currentProfile + "_Complete" + random, 1.0f, false);

            }
            else
            {
                if (ProjectReferences.currentProfile == 0 || ProjectReferences.currentProfile == 1)
                {
                    ProjectReferences.SoundManagerRef.AddFxSound("Character" + ProjectReferences.currentProfile + "_LevelCompleteWithoutCoins", 1.0f, false);
                }
            }

        }
        else
        {
            ProjectReferences.SoundManagerRef.AddFxSound("Character" + ProjectReferences.currentProfile + "_LevelCompleteWithoutCoins", 1.0f, false);
        }
    }

    // Update is called once per frame
    void Update () {		
		Debug.Log("Final animation");
		currentTime += Time.deltaTime;
		if(currentTime > animationLength){
			gameObject.GetComponent<LevelManager>().ShowNextLevel();
			// Destroy is deferred to the end of the frame, so the camera still rotates once more
			// this frame.
			Destroy(this);
		}
		ProjectReferences.CameraManagerReference.GetComponent<CameraManager>().enabled = false;
		ProjectReferences.CameraManagerReference.transform.RotateAround(ProjectReferences.CameraManagerReference.GetComponent<CameraManager>().target.position, Vector3.up, angle * Time.deltaTime);
	}
}
