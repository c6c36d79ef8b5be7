/*
 * Sets up a drivable car from inspector values and adds light feedback on top of the shared Car
 * driving loop. Start hands those values to SetProperties and SetCameraProperties. Each Update
 * runs the base driving logic first, so isBraking is current. It then swaps the texture on every
 * child of the StopLights object between brake, reverse and off.
 */
using UnityEngine;

public class Camioneta : Car
{
    public float _maxPower;
    public float _brakepower;
    public float _maxWheelRotation;
    public float _centerOfMassAdjustment;

    public float _distance;
    public float _reverseDistance;
    public float _height;
    public float _reverseHeight;
    public float _damping;

    /// <summary>
    /// These flags record which texture is already applied, so textures are loaded and assigned
    /// only when the state changes, not every frame.
    /// </summary>
    private bool brakeLightsOn;
    private bool reversLightsOn;

    private GameObject stopLightsRef;

    // Use this for initialization
    void Start ()
    {
        stopLightsRef = GameObject.Find("StopLights");
        SetProperties(_maxPower, _brakepower, _maxWheelRotation, _centerOfMassAdjustment);
        SetCameraProperties(_distance, _height, _damping, _reverseDistance, _reverseHeight);
    }

    public override void Update()
    {
        base.Update();
        ShowBrakeLights(isBraking);
    }


    private void ShowBrakeLights(bool isBraking)
    {
        // Any exception thrown while updating the lights is caught and discarded, so Update keeps
        // running.
        try
        {
            if (isBraking && !brakeLightsOn)
            {
                for (int i = 0; i < stopLightsRef.transform.childCount; i++)
                {
                    stopLightsRef.transform.GetChild(i).renderer.material.mainTexture = Resources.Load("StopLights/STOP_Brake") as Texture2D;
                    brakeLightsOn = true;
                }
            }
            // On brake release the reverse texture returns if the car is reversing; otherwise the
            // lights go off.
            if (!isBraking && brakeLightsOn)
            {
                for (int i = 0; i < stopLightsRef.transform.childCount; i++)
                {
                    if (reversLightsOn)
                    {
                        stopLightsRef.transform.GetChild(i).renderer.material.mainTexture = Resources.Load("StopLights/STOP_Back") as Texture2D;
                    }
                    else
                    {
                        stopLightsRef.transform.GetChild(i).renderer.material.mainTexture = Resources.Load("StopLights/STOP_Off") as Texture2D;
                    }
                    brakeLightsOn = false;
                }
            }

            // Reverse is read from the input manager's forwardDirection. This check runs after the
            // brake check, so when both change in one frame the reverse or off texture is what
            // remains.
            if (!ProjectReferences.InputManagerReference.forwardDirection && !reversLightsOn)
            {
                for (int i = 0; i < stopLightsRef.transform.childCount; i++)
                {
                    
                        stopLightsRef.transform.GetChild(i).renderer.material.mainTexture = Resources.Load("StopLights/STOP_Back") as Texture2D;
                        reversLightsOn = true;

                }
            }
            else if(ProjectReferences.InputManagerReference.forwardDirection && reversLightsOn)
            {
                for (int i = 0; i < stopLightsRef.transform.childCount; i++)
                {

                    stopLightsRef.transform.GetChild(i).renderer.material.mainTexture = Resources.Load("StopLights/STOP_Off") as Texture2D;
                    reversLightsOn = false;

                }
            }
        }
        catch {}

    }

}
