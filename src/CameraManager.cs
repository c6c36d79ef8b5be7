/*
 * Moves a chase camera that survives scene loads and follows the target car in FixedUpdate. It
 * builds a wanted position from a local offset, using the front set or the reverse set as chosen
 * by ProjectReferences.backCameraIsActive. That point is rotated around the car, and the camera
 * eases toward it, moving further along the local z axis as front wheel rpm rises.
 * ChangeCameraTarget and ReturnToOriginalTarget switch the look point to another transform and
 * back, and the car's ParkingComplete runs once the eased look point reaches the car's front point
 * again. A final raycast pulls the camera in front of anything on layer 9 between car and camera.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    public Transform target;
    public float distance;
    public float reverseDistance;

    public float height;
    public float reverseHeight;

    public float damping;

    public Transform watchPointForward;
    public Transform rayCastOrigin;

    public Vector3 rotation;
    public Vector3 rotationReverse;

    private bool adjustCamera;

    private Vector3 wantedPosition;
    private Vector3 generalWatchPoint;
    private float step;

    private bool setCamera;

    private Transform oldTarget;
    private bool lookAtObject;

    private bool returnToCar;

    private float distanceAfter;

    private bool makeTween;

    
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        
        adjustCamera = true;

    }

    void FixedUpdate()
    {
        if (adjustCamera)
        {
            if (ProjectReferences.backCameraIsActive)
            {
                // TransformPoint applies the offset in the target's local space, so height and
                // distance turn with the car. RotateAroundPoint then swings the point around the
                // car by the configured Euler angles.
                wantedPosition = target.TransformPoint(0, reverseHeight, reverseDistance);
                wantedPosition = RotateAroundPoint(wantedPosition, target.position, Quaternion.Euler(rotationReverse));
            }
            else
            {
                wantedPosition = target.TransformPoint(0, height, this.distance);
                wantedPosition = RotateAroundPoint(wantedPosition, target.position, Quaternion.Euler(rotation));
            }
            if (!lookAtObject)
            {
                // Position easing only runs while no other object is watched; at zero or negative
                // rpm the plain offset is used.
                if (target.GetComponent<Car>().frontLeft.rpm <= 0)
                {
                    transform.position = Vector3.Lerp(transform.position, wantedPosition, Time.deltaTime * damping);
                }
                else
                {
                    if (ProjectReferences.backCameraIsActive)
                    {
                        // Rpm divided by 100 is added to the local z offset, so 250 rpm adds 2.5
                        // units.
                        wantedPosition = target.TransformPoint(0, reverseHeight, reverseDistance + target.GetComponent<Car>().frontLeft.rpm / 100);
                        wantedPosition = RotateAroundPoint(wantedPosition, target.position, Quaternion.Euler(rotationReverse));
                    }
                    else
                    {
                        wantedPosition = target.TransformPoint(0, height, this.distance + target.GetComponent<Car>().frontLeft.rpm / 100);
                        wantedPosition = RotateAroundPoint(wantedPosition, target.position, Quaternion.Euler(rotation));
                    }
                    
                    // Inside FixedUpdate, Time.deltaTime is the fixed step, so with damping 5 and
                    // a 0.02 step the camera covers 10% of the remaining gap per step.
                    transform.position = Vector3.Lerp(transform.position, wantedPosition, Time.deltaTime * damping);
                }
            }
        }

        if (lookAtObject)
        {
            // Moves the look point part of the way toward the watched object each step, so the
            // view pans instead of snapping; passing target.up keeps the camera rolled with the
            // car.
            generalWatchPoint = Vector3.Lerp(generalWatchPoint, watchPointForward.position, 1f * Time.deltaTime);
            transform.LookAt(generalWatchPoint, target.up);
        }
        else
        if (returnToCar)
        {
            if (makeTween)
            {
                iTween.LookTo(gameObject, watchPointForward.position, 3f);
                makeTween = false;
                InvokeRepeating("FinishTween",4f,4f);
            }

            // Closes a fixed 10% of the gap per step, so a 10 unit gap takes 44 steps to fall
            // below 0.1 (10 × 0.9^44 ≈ 0.097).
            generalWatchPoint = Vector3.Lerp(generalWatchPoint, watchPointForward.position, 0.1f);
            distanceAfter = Vector3.Distance(generalWatchPoint, watchPointForward.position);

            if (distanceAfter > 0.1f)
            {
                transform.LookAt(generalWatchPoint, target.up);
            }
            else
            {
                // For these three car names the Car component sits on a child named Truck, not on
                // the loaded object itself.
                if (ProjectReferences.currentLoadedCar.name == "Car_4" || ProjectReferences.currentLoadedCar.name == "Car_5" || ProjectReferences.currentLoadedCar.name == "Car_6")
                {
                    ProjectReferences.currentLoadedCar.transform.FindChild("Truck").GetComponent<Car>().ParkingComplete();
                }
                else
                {
                    ProjectReferences.currentLoadedCar.GetComponent<Car>().ParkingComplete();
                }

                // Cleared so ParkingComplete is called once per return to the car.
                returnToCar = false;
                transform.LookAt(watchPointForward, target.up);
            }
        }
        else
        {
            transform.LookAt(watchPointForward, target.up);
        }

        Ray ray = new Ray(rayCastOrigin.position, transform.position - rayCastOrigin.position);
        float distance = Vector3.Distance(rayCastOrigin.position, transform.position);
        RaycastHit hitInfo;
        // Only bit 9 is set, so the cast sees colliders on layer 9 alone.
        int layerMask = 1 << 9;


        if (Physics.Raycast(ray, out hitInfo, distance, layerMask))
        {
            Debug.DrawLine(ray.origin, hitInfo.point, Color.red);
            // Any layer 9 hit other than the car body moves the camera to the hit point, keeping
            // it on the car's side of the obstruction; this runs every step, after the easing
            // above.
            if (hitInfo.collider.name != "CarBody")
            {
                transform.position = hitInfo.point;
            }
        }
        else
        {
            Debug.DrawRay(ray.origin, ray.direction * distance, Color.blue);
        }
    }

    private Vector3 RotateAroundPoint(Vector3 point, Vector3 pivot, Quaternion angle)
    {
        Vector3 dir = point - pivot; // get point direction relative to pivot
        dir = angle * dir; // rotate it
        point = dir + pivot; // calculate rotated point 

        return point; // return it
    }


    public void ChangeCameraTarget(Transform newTarget)
    {
        lookAtObject = true;
        // Starts the eased look point from the previous watch point, so the pan begins where the
        // camera was already looking.
        oldTarget = watchPointForward;
        generalWatchPoint = oldTarget.position;
        watchPointForward = newTarget;
    }

    public void ReturnToOriginalTarget()
    { 
        returnToCar = true;
        lookAtObject = false;
        // The front point is found by a scene-wide name lookup, not through the current target.
        watchPointForward = GameObject.Find("FrontCameraPoint").transform;
    }

}
