/*
 * Drives an AI car around a loop of named waypoints through its two front WheelColliders. Start
 * aims at Waypoint_0 and lets ordinary bots move at once, while police bots wait for StartBot. On
 * each unpaused frame, a ray from the car to rayDestination1 decides the action. A car body or
 * trailer ahead means braking; otherwise the bot accelerates and FollowPath advances the waypoint
 * index and steers. Pausing applies the brakes.
 */
using UnityEngine;

public class Bot : MonoBehaviour {

    public bool isPolice;
    public WheelCollider frontLeft;
    public WheelCollider frontRight;
    public float maxPower;
    public float maxRPM;
    public float centerOfMassAdjustment;
    public float turnSpeed = 1f;

    private Vector3 target;
    private Vector2 target2d;

    public float maxDrivingWheelRotation;

    public Transform waypoints;
    public Transform turnHelper;
    public Transform rayDestination1;
    /// <summary>
    /// Index into the waypoint names, running from 0 to totalWaypoints - 1 and then wrapping, so
    /// children must be named Waypoint_0 upward.
    /// </summary>
    private int currentWaypoint;
    private int totalWaypoints;

    private bool startBot;

    private void Start()
    {
        currentWaypoint = 0;
        totalWaypoints = waypoints.childCount;
        SelectNextWaypoint();
        target2d = new Vector2(target.x, target.z);

        if (isPolice)
        {
            startBot = false;
        }
        else
        {
            startBot = true;
        }
    }

    private void SelectNextWaypoint()
    {
        for (int i = 0; i < waypoints.childCount; i++)
        {
            // Finds the waypoint by name rather than by child order; if no child matches, target
            // keeps its previous value.
            if (waypoints.GetChild(i).name == "Waypoint_" + currentWaypoint)
            {
                target = waypoints.GetChild(i).transform.position;
                target2d = new Vector2(target.x, target.z);
                break;
            }
        }
    }

    private void Update()
    {
        if (!TimeManager.isPause)
        {
            if (startBot)
            {
                Ray ray = new Ray(transform.position, rayDestination1.position - transform.position);
                float distance = Vector3.Distance(rayDestination1.position, transform.position);
                RaycastHit hitInfo;

                // Layer mask 1 limits the cast to layer 0, and its length ends at rayDestination1,
                // so only colliders between the car and that point count.
                if (Physics.Raycast(ray, out hitInfo, distance, 1))
                {
                    if (hitInfo.collider.name == "CarBody" || hitInfo.collider.name == "Trailer")
                    {
                        Brake();
                        Debug.DrawLine(ray.origin, hitInfo.point, Color.red);
                    }
                    else
                    {
                        Debug.DrawRay(ray.origin, ray.direction * distance, Color.yellow);
                        Accelerate();
                        FollowPath();
                    }
                }
                else
                {
                    Debug.DrawRay(ray.origin, ray.direction * distance, Color.blue);
                    Accelerate();
                    FollowPath();
                }
            }
        }
        else
            Brake();
    }

    private void FollowPath()
    {
        Vector2 transform2d = new Vector2(transform.position.x, transform.position.z);

        // Distance is measured on the x/z plane, so height is ignored. Within 3 units the next
        // waypoint is chosen; with 5 waypoints, reaching Waypoint_4 moves on to Waypoint_0.
        if (Vector2.Distance(target2d, transform2d) < 3f)
        {
            currentWaypoint += 1;
            if (currentWaypoint >= totalWaypoints)
                currentWaypoint = 0;
            SelectNextWaypoint();
        }

        turnHelper.LookAt(target);

        // Steering only happens when maxPower is negative, where the car drives on reversed
        // torque. Local yaw lies from 0 to 360, so subtracting 180 maps a target straight ahead of
        // that heading to 0 and gives a signed angle from -180 to 180.
        if (maxPower < 0)
        {
            TurnTruckOnMobile(turnHelper.localEulerAngles.y - 180);
        }
    }

    private void Brake()
    {
        frontLeft.motorTorque = 0f;
        frontRight.motorTorque = 0f;
        frontLeft.brakeTorque = 20;
        frontRight.brakeTorque = 20;
    }

    private void Accelerate()
    {
        frontLeft.brakeTorque = 0f;
        frontRight.brakeTorque = 0f;
        // Negative torque drives rpm negative, so torque is cut once rpm reaches -maxRPM; with
        // maxRPM 300 the wheels stop being pushed at -300 rpm.
        if (frontLeft.rpm > -maxRPM)
        {
            frontLeft.motorTorque = maxPower;
            frontRight.motorTorque = maxPower;
        }
        else
        {
            frontLeft.motorTorque = 0f;
            frontRight.motorTorque = 0f;
        }
    }

    private void TurnTruckOnMobile(float rotationPercent)
    {
        // Clamps to plus or minus maxDrivingWheelRotation, so a request of -90 with a limit of 30
        // steers -30 degrees.
        if (rotationPercent > maxDrivingWheelRotation)
            rotationPercent = maxDrivingWheelRotation;
        if (rotationPercent < -maxDrivingWheelRotation)
            rotationPercent = -maxDrivingWheelRotation;

        float rotationAngle = Mathf.Lerp(frontLeft.steerAngle, rotationPercent, turnSpeed * Time.deltaTime);

        rotationAngle = rotationPercent;
        frontLeft.steerAngle = rotationAngle;
        frontRight.steerAngle = rotationAngle;

    }

    /// <summary>
    /// Plays the Politie01 fx sound and lets Update start driving a bot that Start left idle.
    /// </summary>
    public void StartBot()
    {
        ProjectReferences.SoundManagerRef.AddFxSound("Politie01", 1, true);
        startBot = true;
    }

    private void OnDestroy()
    {
        ProjectReferences.SoundManagerRef.stopFxSounds();
    }
}
