using UnityEngine;

/// <summary>
/// Reads the arrow keys and the HUD touches (pedal, steering wheel, brake) once a frame for Car and
/// UIManager.
/// </summary>
public class InputManager : MonoBehaviour {

	public bool forwardDirection = true;

	public bool upArrowPressed;
	public bool downArrowPressed;
	public bool leftArrowPressed;
	public bool rightArrowPressed;

	public bool accelerationPressed;
	public Vector3 accelerationTouchPosition;

	public bool handOnWheel;
	public bool firstTouchOfTheWheel;
	public Vector2 firstTouchOfTheWheelHitPoint;
	public Vector2 handOnWheelHitPoint;

	public bool brakePressed;

	void Update () {
		upArrowPressed = Input.GetKey(KeyCode.UpArrow);
		downArrowPressed = Input.GetKey(KeyCode.DownArrow);
		leftArrowPressed = Input.GetKey(KeyCode.LeftArrow);
		rightArrowPressed = Input.GetKey(KeyCode.RightArrow);

		accelerationPressed = false;
		handOnWheel = false;
		firstTouchOfTheWheel = false;
		brakePressed = false;

		// Every finger counts, so the pedal and the wheel can be held together; like ClickManager,
		// only layer 8 is hit.
		for(int i = 0; i < Input.touchCount; i++){
			Touch touch = Input.GetTouch(i);
			if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled){
				continue;
			}
			Ray ray = ProjectReferences.MainCameraRef.camera.ScreenPointToRay(touch.position);
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit, Mathf.Infinity, 256)){
				if(hit.collider.name == "AccelerationButton" || hit.collider.name == "Pedala"){
					accelerationPressed = true;
					accelerationTouchPosition = touch.position;
				}
				if(hit.collider.name == "HUD_SteeringWheel"){
					handOnWheel = true;
					firstTouchOfTheWheel = touch.phase == TouchPhase.Began;
					if(firstTouchOfTheWheel){
						firstTouchOfTheWheelHitPoint = touch.position;
					}
					handOnWheelHitPoint = touch.position;
				}
				if(hit.collider.name == "HUD_Brake"){
					brakePressed = true;
				}
			}
		}
	}
}
