/*
 * Marks a parking spot as done when the car body is inside its trigger and no child trigger
 * handler reports a result. Trigger enter and exit keep a flag for the car's presence. Update
 * checks the children each frame and tints the Graphic child green or white. Outside Level_0 it
 * also raises ProjectReferences.parkingComplete.
 */
using UnityEngine;

public class CheckParking : MonoBehaviour
{
    private bool tirParcat;
    private bool parcareCorecta;
    private Material parkingTexture;
    void Start()
    {
        tirParcat = false;
        parkingTexture = gameObject.transform.FindChild("Graphic").renderer.material;
        // Resets the shared flag when the spot starts; after that this script only sets it to
        // true.
        ProjectReferences.parkingComplete = false;
    }

    void Update()
    {
        if (tirParcat)
        {
            parcareCorecta = true;
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).GetComponent<OnTriggerEventsHandler>())
                {
                    // A child with a non-empty result fails the parking. Children without the
                    // handler are skipped, so with none the parking is correct as soon as the car
                    // is inside.
                    if (transform.GetChild(i).GetComponent<OnTriggerEventsHandler>().GetResult() != string.Empty)
                    {
                        parcareCorecta = false;
                    }
                }
            }
            if (parcareCorecta)
            {
                Debug.Log("PARCARE CORECTA");
                TurnGreen();
                if (ProjectReferences.currentLoadedLevel != "Level_0")
                {
                    ProjectReferences.parkingComplete = true;
                }
            }
            else
            {
                TurnWhite();
            }
        }
        else
        {
            TurnWhite();
        }
    }

    private void TurnRed()
    {
        Color newColor = parkingTexture.color;
        newColor.r = 1;
        newColor.g = 0;
        newColor.b = 0;
        parkingTexture.color = newColor;
    }

    private void TurnGreen()
    {
        // Works on a copy of the color, so alpha stays unchanged.
        Color newColor = parkingTexture.color;
        newColor.r = 0;
        newColor.g = 1;
        newColor.b = 0;
        parkingTexture.color = newColor;
    }

    private void TurnWhite()
    {
        Color newColor = parkingTexture.color;
        newColor.r = 1;
        newColor.g = 1;
        newColor.b = 1;
        parkingTexture.color = newColor;
    }

    private void OnTriggerEnter(Collider other)
    {
        // Only a collider named CarBody counts, so other colliders entering the trigger are
        // ignored.
        if (other.name == "CarBody")
        {
            tirParcat = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.name == "CarBody")
        {
            tirParcat = false;
        }
    }

    private void OnTriggerStay(Collider other)
    {

    }
}
