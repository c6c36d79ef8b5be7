/*
 * Base vehicle controller that turns input into front wheel torque, brake torque and steering. A
 * derived class must call SetProperties, which sets power, braking, steering limit and damage. It
 * must also call SetCameraProperties, which points the shared camera at this car and loads or
 * saves the camera offsets. Update then ties engine sound to wheel rpm, brakes while paused and
 * ends the mission when damage reaches zero; otherwise it sends control to the PC or mobile input
 * path unless the car is parked. Parked and ParkingComplete lock and release the front wheels.
 */
using UnityEngine;

public class Car : MonoBehaviour
{
    public WheelCollider frontLeft;
    public WheelCollider frontRight;
    public float steerSpeedOnPC;
    /// <summary>
    /// Set to 100 by SetProperties; at 0 or below, Update fails the mission.
    /// </summary>
    public float damage;

    private float maxPower;
    private float brakePower;
    private float maxDrivingWheelRotation;

    private float turnAngle;

    /// <summary>
    /// Set by Brake and cleared when driving resumes; derived classes read it each frame.
    /// </summary>
    protected bool isBraking;

    private bool parked;

    #region propertiesSettings
    
    public void SetProperties(float _maxPower, float _brakepower, float _maxDrivingWheelRotation, float centerOfMassYCorrection)
    {
        damage = 100f;

        brakePower = _brakepower;
        maxPower = _maxPower;
        maxDrivingWheelRotation = _maxDrivingWheelRotation;
        // Shifts only the y of the physics center of mass by the correction, keeping x and z.
        rigidbody.centerOfMass = new Vector3(rigidbody.centerOfMass.x, rigidbody.centerOfMass.y + centerOfMassYCorrection, rigidbody.centerOfMass.z);
        frontLeft.motorTorque = 0;
        frontRight.motorTorque = 0;

    }
    public void SetCameraProperties(float distance, float height, float damping, float reverseDistance, float reverseHeight)
    {
        string carLoaded = ProjectReferences.GameManagerReference.carToLoad;
        
        ProjectReferences.CameraManagerReference.target = gameObject.transform;
        ProjectReferences.CameraManagerReference.watchPointForward = gameObject.transform.FindChild("FrontCameraPoint");
        ProjectReferences.CameraManagerReference.rayCastOrigin = gameObject.transform.FindChild("RayCastOrigin");


        // A saved camera array holds six values in order: height, distance, yaw, reverse height,
        // reverse distance and reverse yaw.
        if (PlayerPrefs.HasKey(carLoaded + "Camera"))
        {
            float[] camera = ProjectReferences.SaveManagerRef.GetCarCamera(carLoaded);
            ProjectReferences.CameraManagerReference.height = camera[0];
            ProjectReferences.CameraManagerReference.distance = camera[1];
            ProjectReferences.CameraManagerReference.rotation = new Vector3(0f, camera[2], 0f);

            ProjectReferences.CameraManagerReference.reverseHeight = camera[3];
            ProjectReferences.CameraManagerReference.reverseDistance = camera[4];
            ProjectReferences.CameraManagerReference.rotationReverse = new Vector3(0f, camera[5], 0f);

        }
        else
        {
            ProjectReferences.CameraManagerReference.height = height;
            ProjectReferences.CameraManagerReference.distance = distance;
            ProjectReferences.CameraManagerReference.rotation = new Vector3(0f, 0f, 0f);
            
            ProjectReferences.CameraManagerReference.reverseHeight = reverseHeight;
            ProjectReferences.CameraManagerReference.reverseDistance = reverseDistance;
            ProjectReferences.CameraManagerReference.rotationReverse = new Vector3(0f, 0f, 0f);

            // With no saved entry, the defaults are stored with zero yaw, so later loads take the
            // saved branch.
            ProjectReferences.SaveManagerRef.SaveCarCamera(carLoaded, height, distance, 0f, reverseHeight, reverseDistance, 0f);

        }
        // Reverse distance and height are set from the parameters here whichever branch ran above.
        ProjectReferences.CameraManagerReference.reverseDistance = reverseDistance;
        ProjectReferences.CameraManagerReference.reverseHeight = reverseHeight;

        ProjectReferences.CameraManagerReference.damping = damping;
    }

    #endregion

    #region privateMethods

    public virtual void Update()
    {
        if (ProjectReferences.SoundManagerRef.engineAudioSource && SoundManager.soundOn)
        {
            // Volume and pitch rise linearly with rpm magnitude: at 92 rpm volume is 0.5 + 0.2 =
            // 0.7, and at 230 rpm pitch is 0.9 + 0.4 = 1.3.
            ProjectReferences.SoundManagerRef.engineAudioSource.volume = 0.5f + Mathf.Abs((frontLeft.rpm) * (0.2f / 92f));
            ProjectReferences.SoundManagerRef.engineAudioSource.pitch = 0.9f + Mathf.Abs((frontLeft.rpm) * (0.2f / 115f));
        }

        #region damageAllowed
        
        if (TimeManager.isPause)
        {
            Brake();
        }
        else
        {

                if (damage > 0)
                {
                    if (!parked)
                    {
                        // The PC path reads keys and eases the steering. The mobile path takes
                        // steering and throttle percentages from the UI plus a brake button.
                        if (ProjectReferences.GameManagerReference.isPc)
                        {
                            DriveOnPC();
                            TurnTruckOnWin();
                        }
                        else
                        {
                            TurnTruckOnMobile();
                            if (ProjectReferences.InputManagerReference.brakePressed)
                            {
                                Brake();
                            }
                            else
                            {
                                isBraking = false;
                                AccelerateOnMobile();
                            }
                        }
                    }

                }
                else
                {
                    ProjectReferences.reason = "Car was too damaged";
                    
                    // Spawns the failure transition in MissionFailed mode, then disables this
                    // component so the failure path runs only once.
                    GameObject failBlackRef = Instantiate(Resources.Load("Loading/BlackForGame")) as GameObject;
                    failBlackRef.GetComponent<BackForGame>().CustomConstructorBackForGame("MissionFailed");
                    enabled = false;
                    
                }

                #endregion
            }
        }

    public void Parked()
    {
        parked = true;
        // Brake torque of 100 holds the wheels while Update skips all driving input.
        frontLeft.brakeTorque = 100;
        frontRight.brakeTorque = 100;
    }

    public void ParkingComplete()
    {
        parked = false;
        frontLeft.brakeTorque = 0f;
        frontRight.brakeTorque = 0f;
        
    }
    
    private void DriveOnPC()
    {
        // Space brakes, but the steering keys below are still read, so the car can steer while
        // braking.
        if (Input.GetKey(KeyCode.Space))
        {
            Brake();
        }
        else
        {
            isBraking = false;
            if (ProjectReferences.InputManagerReference.upArrowPressed)
            {
                ProjectReferences.InputManagerReference.forwardDirection = true;
                AccelerateOnWin(maxPower);
            }
            else if (ProjectReferences.InputManagerReference.downArrowPressed)
            {
                ProjectReferences.InputManagerReference.forwardDirection = false;
                // Reverse uses half power, so a maxPower of 200 gives -100 before the steering
                // multiplier.
                AccelerateOnWin(-maxPower/2f);
            }
            else
            {
                AccelerateOnWin(0f);
            }

        }

        if (ProjectReferences.InputManagerReference.leftArrowPressed)
        {
            turnAngle = -maxDrivingWheelRotation;
        }
        else
            if (ProjectReferences.InputManagerReference.rightArrowPressed)
            {
                turnAngle = maxDrivingWheelRotation;
            }
            else
            {
                turnAngle = 0;
            }
    }

    private void AccelerateOnWin(float speed)
    {
        // Uses last frame's torque. If it pushes one way while the wheels spin more than 10 rpm
        // the other way, the brakes go on, so a change of direction first slows the car.
        if (frontLeft.motorTorque > 0 && frontLeft.rpm < -10f)
        {
            frontLeft.brakeTorque = brakePower;
            frontRight.brakeTorque = brakePower;
        }
        else if (frontLeft.motorTorque < 0 && frontLeft.rpm > 10f)
        {
            frontLeft.brakeTorque = brakePower;
            frontRight.brakeTorque = brakePower;
        }
        else
        {
            frontLeft.brakeTorque = 0;
            frontRight.brakeTorque = 0;
        }

        // Torque grows with the steering angle: at power 100, straight wheels give 200 and full
        // lock gives 300.
        frontLeft.motorTorque = speed * (2f + Mathf.Abs((frontLeft.steerAngle / maxDrivingWheelRotation)));
        frontRight.motorTorque = speed * (2f + Mathf.Abs((frontLeft.steerAngle / maxDrivingWheelRotation)));
    }
    private void AccelerateOnMobile()
    {
        frontLeft.brakeTorque = 0f;
        frontRight.brakeTorque = 0f;
        float powerSpeed;

        if (ProjectReferences.InputManagerReference.forwardDirection)
        {
            // Throttle is a percentage of maxPower, so 50% of 200 gives 100; the value is negated
            // when the input manager reports reverse.
            powerSpeed = (ProjectReferences.UIManagerReference.accelerationPercent * maxPower / 100);
        }
        else
        {
            powerSpeed = -(ProjectReferences.UIManagerReference.accelerationPercent * maxPower / 100);
        }
        // While the wheels spin against the previous torque, the power is only doubled, with no
        // steering boost.
        if (frontLeft.motorTorque > 0 && frontLeft.rpm < -10f)
        {
            frontLeft.motorTorque = powerSpeed*2f;
            frontRight.motorTorque = powerSpeed*2f;
        }
        else if (frontLeft.motorTorque < 0 && frontLeft.rpm > 10f)
        {
            frontLeft.motorTorque = powerSpeed*2f;
            frontRight.motorTorque = powerSpeed*2f;
        }
        else
        {
            // Steering percent divided by 50 adds up to 2 at full lock, so power 100 with 50%
            // steering gives 100 × 3 = 300.
            frontLeft.motorTorque = powerSpeed * (2f + Mathf.Abs((ProjectReferences.UIManagerReference.steerWheelRotationPercent / 50f)));
            frontRight.motorTorque = powerSpeed * (2f + Mathf.Abs((ProjectReferences.UIManagerReference.steerWheelRotationPercent / 50f)));
        }
    }

    private void TurnTruckOnWin()
    {
        // Covers steerSpeedOnPC × deltaTime of the remaining gap each frame; 5 × 0.02 gives 10%,
        // so the wheels ease toward the key angle.
        float newSteer = Mathf.Lerp(frontLeft.steerAngle, turnAngle, steerSpeedOnPC*Time.deltaTime);
        frontLeft.steerAngle = newSteer;
        frontRight.steerAngle = newSteer;
    }

    private void TurnTruckOnMobile()
    {
        // Maps the UI percent straight to an angle, so -50% with a 30 degree limit steers -15
        // degrees.
        float newSteer = ProjectReferences.UIManagerReference.steerWheelRotationPercent * maxDrivingWheelRotation/100;
        frontLeft.steerAngle = newSteer;
        frontRight.steerAngle = newSteer;

    }

    private void Brake()
    {
        // Leaves motor torque as it is and only applies brake torque.
        isBraking = true;
        frontLeft.brakeTorque = brakePower;
        frontRight.brakeTorque = brakePower;

    }

    #endregion

    #region OnDestroy
    private void OnDestroy()
    {

    }
    #endregion
}
