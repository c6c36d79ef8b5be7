/*
 * Drives the driving HUD each frame: it turns pedal drags into a direction and an acceleration
 * percent, turns finger drags around the steering wheel into a clamped wheel angle and steering
 * percent, and opens the camera and in-game menu panels from HUD clicks. Touch state comes from
 * ProjectReferences.InputManagerReference, and clicks come from ClickManagerRef. A level starts
 * with EnableDialogue, which shows the boss dialogue and blocks the menu. Pressing
 * PlayButtonDialogue then calls EnableInterface, which slides the HUD in, records the wheel centre
 * and re-enables the menu. EnableInterface must therefore run before steering angles mean
 * anything.
 */
using UnityEngine;
using System;


public class UIManager : MonoBehaviour
{
	/// <summary>
	/// Steering wheel graphic; its local Z rotation is set from currentSteerWheelRotation.
	/// </summary>
	private GameObject referenceVolan;
	private Quaternion initialRotation;
	
	private Vector2 prevTouch;
	private Vector2 actualTouch;
	
	/// <summary>
	/// Screen-space position of the wheel centre, set only in EnableInterface; touch angles are
	/// measured around it.
	/// </summary>
	private Vector2 centerOfWheel;
	   
	/// <summary>
	/// Touch angle in degrees from the previous frame; after each steering frame it is replaced by
	/// the current angle, so each frame adds only its own change.
	/// </summary>
	private float initialAngle;
	private float actualAngle;
	
	/// <summary>
	/// Accumulated wheel angle in degrees, kept within plus or minus maxSteerWheelRotation.
	/// </summary>
	private float currentSteerWheelRotation;
	private float deltaAngle;
	private float maxSteerWheelRotation;
	
	/// <summary>
	/// Ranges from -100 to 100 as the wheel turns from -360 to 360 degrees; for example, 180
	/// degrees gives 50.
	/// </summary>
	public float steerWheelRotationPercent;
	
	/// <summary>
	/// 0 when released or braking, a fixed 70 in reverse, and 0 to 100 by pedal height when going
	/// forward.
	/// </summary>
	public float accelerationPercent;
	
	private GameObject referenceFront;
	private GameObject referenceBack;
	
	//set camera initialize
	public bool setCameraPanelIsActive = false;
    //menu panel
    public bool menuPanelIsActive = false;


	private GameObject referenceVolan1;
	private TextMesh referenceLevelTime;
	private TextMesh referanceDamage;
	
	private GameObject referenceLifeBar;

    /// <summary>
    /// Set by EnableInterface and cleared by EnableDialogue, so the menu button and Escape work
    /// only while the HUD is up.
    /// </summary>
    bool activateMenu = false;

	/// <summary>
	/// Set in EnableDialogue; the instruction toggles use it, so they need EnableDialogue to have
	/// run first.
	/// </summary>
	GameObject dialogueHolderRef;

	private GameObject referenceIdle;
	private GameObject referencePedala;
	
	private float pedalaGlobalXPoz;
	private GameObject referenceAccelerationButton;
	
	private GameObject referencePedalaJos;
	private GameObject referencePedalaSus;
	
	/// <summary>
	/// Pedal rest position in local space; the return lerp and the ±0.1 dead zone both measure from
	/// it.
	/// </summary>
	private Vector3 initialPozPedala;
	
	/// <summary>
	/// Local height from the pedal rest position up to the top marker, the divisor for the forward
	/// percent.
	/// </summary>
	private float maxUpSliderLength;
	
	private GameObject referenceMenuButton;
	private GameObject referenceSetBackButton;
	private GameObject referenceSetCameraButton;
	

	void Start()
	{	
			referenceMenuButton = GameObject.Find("HUD_Menu");
			referenceSetBackButton = GameObject.Find("HUD_SetBackCamera");
			referenceSetCameraButton = GameObject.Find("HUD_SetCamera");
			

			referencePedala = GameObject.Find("Pedala");
			referencePedalaJos = GameObject.Find("PedalaJos");
			referencePedalaSus = GameObject.Find("PedalaSus");
			
			
			referenceAccelerationButton = GameObject.Find("AccelerationButton");
			
			
			referenceFront = GameObject.Find("FrontDirection");
			referenceBack = GameObject.Find("BackDirection");
			referenceIdle = GameObject.Find("IdleDirection");
			
			referenceVolan = GameObject.Find("HUD_SteeringWheel");
			
			referanceDamage  = GameObject.Find("CarDamage").GetComponent<TextMesh>();
			referenceLifeBar = GameObject.Find("HUD_LifeBar");
			
			// Read before the pedal is ever dragged, so it captures the scene's rest position.
			initialPozPedala= referencePedala.transform.localPosition;
			
			
			
			maxUpSliderLength = referencePedalaSus.transform.localPosition.y - initialPozPedala.y;
			
			currentSteerWheelRotation = 0;
			// One full turn each way is allowed.
			maxSteerWheelRotation = 360;
			
			
			// Only the back arrow is hidden here; Update sets all three arrows every frame anyway.
			referenceBack.SetActive(false);
			
			setCameraPanelIsActive = false;
			
			menuPanelIsActive = false;
		}
		
		void SetColliderState(bool state)
		{
			referenceMenuButton.collider.enabled = state;
			referenceSetBackButton.collider.enabled = state;
			referenceSetCameraButton.collider.enabled = state;
		}
		
		/// <summary>
		/// The order matters: the pedal sets accelerationPercent first, and the brake check further
		/// down can then force it to 0 in the same frame.
		/// </summary>
		void Update()
		{
			//acceleration
			if(ProjectReferences.InputManagerReference.accelerationPressed == true)
			{
				// The menu and camera buttons stop taking clicks while the pedal is held.
				SetColliderState(false);
				
				
				
				// The pedal tracks the touch vertically only; its screen X is pinned to the
				// acceleration button, and depth 1.1 matches the HUD's distance from the camera.
				pedalaGlobalXPoz = ProjectReferences.MainCameraRef.camera.WorldToScreenPoint(referenceAccelerationButton.transform.position).x;
				
				
				Vector3 tempPos = ProjectReferences.InputManagerReference.accelerationTouchPosition;
				tempPos.z = 1.1f;
				tempPos.x = pedalaGlobalXPoz;
				
				Vector3 pos = ProjectReferences.MainCameraRef.camera.ScreenToWorldPoint(tempPos);
				
				// Clamps the pedal between the bottom (PedalaJos) and top (PedalaSus) markers by
				// snapping to the marker's world position.
				if(pos.y < referencePedalaJos.transform.position.y)
				{
					tempPos = ProjectReferences.MainCameraRef.camera.WorldToScreenPoint(referencePedalaJos.transform.position);
					pos = ProjectReferences.MainCameraRef.camera.ScreenToWorldPoint(tempPos);
				}
				
				if(pos.y > referencePedalaSus.transform.position.y)
				{
					tempPos = ProjectReferences.MainCameraRef.camera.WorldToScreenPoint(referencePedalaSus.transform.position);
					pos = ProjectReferences.MainCameraRef.camera.ScreenToWorldPoint(tempPos);
				}
				
				referencePedala.transform.position = new Vector3(pos.x, pos.y, pos.z);
				
				
				
				
				// Within 0.1 of rest neither branch runs, so direction and accelerationPercent
				// keep their previous values.
				if(referencePedala.transform.localPosition.y < initialPozPedala.y - 0.1f)
				{
					ProjectReferences.InputManagerReference.forwardDirection = false;
					accelerationPercent = 70;
				}
				
				if(referencePedala.transform.localPosition.y > initialPozPedala.y + 0.1f)
				{
					ProjectReferences.InputManagerReference.forwardDirection = true;
					// Example: with maxUpSliderLength 2 and the pedal 1 below the top marker, the
					// result is 100 - 1*100/2 = 50; at the top marker it is 100.
					accelerationPercent = 100 - (referencePedalaSus.transform.localPosition.y - referencePedala.transform.localPosition.y) * 100 / maxUpSliderLength;
					
				}
				
				// While the pedal is held the arrow shows its direction.
				referenceFront.SetActive(ProjectReferences.InputManagerReference.forwardDirection);
				referenceBack.SetActive(!ProjectReferences.InputManagerReference.forwardDirection);
				referenceIdle.SetActive(false);
			}
			else
			{	
				SetColliderState(true);
				// On release the pedal eases back by 3*deltaTime of the remaining gap each frame
				// and stops once within 0.1 of rest.
				if(Mathf.Abs(referencePedala.transform.localPosition.y - initialPozPedala.y) > 0.1f)
				{
					float tempYPoz = referencePedala.transform.localPosition.y;
					tempYPoz = Mathf.Lerp(tempYPoz, initialPozPedala.y, 3 * Time.deltaTime);
					
					referencePedala.transform.localPosition = new Vector3(referencePedala.transform.localPosition.x, tempYPoz, referencePedala.transform.localPosition.z);
				}
				
				referenceFront.SetActive(false);
				referenceBack.SetActive(false);
				referenceIdle.SetActive(true);
				
				accelerationPercent = 0;
			}
			
			
			
			
			// The false check keeps repeated clicks from spawning a second camera panel; the flag
			// is public and is not reset in this class.
			if(ProjectReferences.ClickManagerRef.GetClickedObjName() == "HUD_SetCamera" && setCameraPanelIsActive == false)
			{
				ProjectReferences.SoundManagerRef.AddFxSound("ButtonForward", 1, false);
				
				HideInterface();
				
				ProjectReferences.BlockerManagerReference.DeactivateAllAssetsBlocker();
				setCameraPanelIsActive = true;
				// Panels are parented to the camera, 1.2 units in front and turned 180 degrees
				// about Y, so they face the viewer.
				GameObject prefabSetCameraPanel = Instantiate(Resources.Load("Interfaces/SetCameraPanel")) as GameObject;
				prefabSetCameraPanel.transform.parent = ProjectReferences.MainCameraRef.transform;
				prefabSetCameraPanel.transform.localPosition = new Vector3(0,0,1.2f);
				prefabSetCameraPanel.transform.localEulerAngles = new Vector3(0, 180, 0);
			}
			
			// The back camera button switches the chase camera to its reverse offsets and back.
			if(ProjectReferences.ClickManagerRef.GetClickedObjName() == "HUD_SetBackCamera")
			{
				ProjectReferences.backCameraIsActive = !ProjectReferences.backCameraIsActive;
			}
	 
	 		if(activateMenu == true)
	 		{
	 			// Escape is checked every frame, so it opens the menu as well as the HUD button
	 			// does, but only while activateMenu is true.
	 			if(ProjectReferences.ClickManagerRef.GetClickedObjName() == "HUD_Menu" || Input.GetKeyDown(KeyCode.Escape))
				{
					if(menuPanelIsActive == false)
					{
						ProjectReferences.SoundManagerRef.AddFxSound("ButtonForward", 1, false);
						HideInterface();
						ProjectReferences.BlockerManagerReference.DeactivateAllAssetsBlocker();
						menuPanelIsActive = true;
						GameObject prefabInGameMenu = Instantiate(Resources.Load("Interfaces/InGameMenu")) as GameObject;
						prefabInGameMenu.transform.parent = ProjectReferences.MainCameraRef.transform;
						prefabInGameMenu.transform.localPosition = new Vector3(0,0,1.2f);
						prefabInGameMenu.transform.localEulerAngles = new Vector3(0, 180, 0);
					}
				}
	 		}
			
			
		
			// Starting the level depends on this order: the HUD comes up, the dialogue slides
			// away, the timer starts, and then the engine sounds begin.
			if(ProjectReferences.ClickManagerRef.GetClickedObjName() == "PlayButtonDialogue")
			{
				ProjectReferences.SoundManagerRef.AddFxSound("ButtonForward", 1, false);
				
				EnableInterface();
				HideDialogue();
				ProjectReferences.TimerManagerRef.StartTimer();
				ProjectReferences.SoundManagerRef.AddFxSound("Truck_EngineStart02", 1, false);
				ProjectReferences.SoundManagerRef.AddEngineSound("Truck_EngineSound03", true);
			}
			
			if(ProjectReferences.InputManagerReference.brakePressed == true)
			{
				accelerationPercent = 0;
			}
			
			if(ProjectReferences.InputManagerReference.handOnWheel == true)
			{
				// The first touch only records the starting angle, and rotation begins on the
				// following frames.
				if(ProjectReferences.InputManagerReference.firstTouchOfTheWheel == true)
				{
					prevTouch = ProjectReferences.InputManagerReference.firstTouchOfTheWheelHitPoint;
					
					// Angle of the vector from the touch to the wheel centre, in degrees in the
					// range -180 to 180.
					initialAngle = Mathf.Atan2(centerOfWheel.y - prevTouch.y, centerOfWheel.x - prevTouch.x) * Mathf.Rad2Deg;
				}
				else
				{
					actualTouch = ProjectReferences.InputManagerReference.handOnWheelHitPoint;
					
				 	actualAngle = Mathf.Atan2(centerOfWheel.y - actualTouch.y, centerOfWheel.x - actualTouch.x) * Mathf.Rad2Deg;
					
			    // Signed shortest difference, initialAngle minus actualAngle, wrapped into -180 to
			    // 180; for example, initial 10 and actual 350 give 20, not -340.
			    deltaAngle = Mathf.DeltaAngle(actualAngle , initialAngle);
					
					currentSteerWheelRotation += deltaAngle;
					
					// Past the limit the wheel is pinned at ±360, and the extra drag is dropped.
					if(currentSteerWheelRotation > maxSteerWheelRotation)
					{
						currentSteerWheelRotation = maxSteerWheelRotation;
						deltaAngle = 0;
					}
					
					if(currentSteerWheelRotation < - maxSteerWheelRotation)
					{
						currentSteerWheelRotation = -maxSteerWheelRotation;
						deltaAngle = 0;
					}
				    
				    referenceVolan.transform.localEulerAngles = new Vector3(0,0,currentSteerWheelRotation);
					
					initialAngle = actualAngle;
				}
			}
			else
			{
				
				// Without a hand on the wheel it springs back toward 0 by 5*deltaTime of its angle
				// per frame; at 60 fps that is about 8%, so 360 becomes about 330.
				float tempCurrentSteerWheelRotation = Mathf.Lerp(currentSteerWheelRotation, 0, 5 * Time.deltaTime);
				
				deltaAngle = currentSteerWheelRotation - tempCurrentSteerWheelRotation; 
				
				currentSteerWheelRotation = tempCurrentSteerWheelRotation;
				
				referenceVolan.transform.localEulerAngles = new Vector3(0,0,currentSteerWheelRotation);
			}
			
			// Runs every frame, whichever branch was taken, so the steering percent always matches
			// the wheel shown.
			CalculateSteerWheelPercent();
		}
		
		/// <summary>
		/// Health is expected on a 0 to 100 scale; for 45.7 the text reads "Health: 45", since the
		/// int cast truncates, and the bar's X scale is 0.457.
		/// </summary>
		public void UpdateDamage(float health)
		{
			ProjectReferences.damage = health;
			referanceDamage.text = "Health: " + (int)health;
		
			
			referenceLifeBar.transform.localScale= new Vector3(health / 100, 1, 1);	
		}
		
		private void ResetAll()
		{
			
		}
		
		private void CalculateSteerWheelPercent()
		{
			steerWheelRotationPercent = currentSteerWheelRotation * 100 / maxSteerWheelRotation;
		}
		
		/// <summary>
		/// The HUD child is found by looping over the camera's children because GameObject.Find
		/// returns only active objects; it is activated first so the Finds below can reach
		/// LeftSide, RightSide and the wheel.
		/// </summary>
		public void EnableInterface()
		{
			activateMenu = true;

			for(int i = 0; i < ProjectReferences.MainCameraRef.transform.childCount; i++)
			{
				if(ProjectReferences.MainCameraRef.transform.GetChild(i).name == "HUD")
				{
					ProjectReferences.MainCameraRef.transform.GetChild(i).gameObject.SetActive(true);
					break;
				}
			}
			
			GameObject containerLeft = GameObject.Find("LeftSide");
			
			// LeftSide is anchored to the top-left screen corner at depth 1.1.
			Vector3 tempPoz = ProjectReferences.MainCameraRef.camera.ScreenToWorldPoint(new Vector3(0,Screen.height,1.1f));
			
			containerLeft.transform.position = tempPoz; 
			
			Vector3 centerOfWheelWorld = GameObject.Find("HUD_SteeringWheel").transform.position;
			// Read right after the corner anchoring and before the slide-in offset is applied.
			centerOfWheel = ProjectReferences.MainCameraRef.camera.WorldToScreenPoint(centerOfWheelWorld);
			
			
			GameObject.Find("LevelTime").GetComponent<AutoPositionTime>().enabled = true;
			
			
			// Stores the final local position, moves the container 3 units off to the left side,
			// and tweens it back over 0.5 s, so it slides in.
			tempPoz = containerLeft.transform.localPosition;
			containerLeft.transform.localPosition = new Vector3(containerLeft.transform.localPosition.x + 3,
																containerLeft.transform.localPosition.y,
																containerLeft.transform.localPosition.z);
			
			ProjectReferences.CustomTweenRef.CustomTweenType("MoveTo", containerLeft, 
																	tempPoz.x, tempPoz.y, tempPoz.z,
																	0.5f,
																	iTween.EaseType.easeInExpo.ToString(),
																	true, "OnCompleteTween", 0, String.Empty);
			///////right side interface tweem
			GameObject containerRight = GameObject.Find("RightSide");
			
			// RightSide is anchored to the top-right corner and slides in from 3 units to the
			// right in the same way.
			tempPoz = ProjectReferences.MainCameraRef.camera.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height,1.1f)); 
			
			containerRight.transform.position = tempPoz;
			
			tempPoz = containerRight.transform.localPosition;
			containerRight.transform.localPosition = new Vector3(containerRight.transform.localPosition.x - 3,
																containerRight.transform.localPosition.y,
																containerRight.transform.localPosition.z);
			
			ProjectReferences.CustomTweenRef.CustomTweenType("MoveTo", containerRight, 
																	tempPoz.x, tempPoz.y, tempPoz.z,
																	0.5f,
																	iTween.EaseType.easeInExpo.ToString(),
																	true, "OnCompleteTween", 0, String.Empty);
																	
																	
			SpriteRenderer avatar = GameObject.Find("HUD_Avatar").renderer as SpriteRenderer;
			// The avatar sprite name is built from the current profile number.
			avatar.sprite = Resources.Load<Sprite>("Avatars/Avatar_" + ProjectReferences.currentProfile);
																	
		}
		
		public void DisableInterface()
		{
			GameObject.Find("LevelTime").GetComponent<AutoPositionTime>().enabled = false;
			
			GameObject.Find("LevelTime").guiText.text = String.Empty; 
			
			// Unlike EnableInterface, this loop has no break, so every camera child named HUD is
			// deactivated.
			for(int i = 0; i < ProjectReferences.MainCameraRef.transform.childCount; i++)
			{
				if(ProjectReferences.MainCameraRef.transform.GetChild(i).name == "HUD")
				{
					ProjectReferences.MainCameraRef.transform.GetChild(i).gameObject.SetActive(false);
				}
			}
		}
		
		/// <summary>
		/// Reverses the EnableInterface slide by tweening each side 3 local units outward; the
		/// containers stay active.
		/// </summary>
		public void HideInterface()
		{
			GameObject containerLeft = GameObject.Find("LeftSide");
			
			Vector3 poz = containerLeft.transform.localPosition;
			
			ProjectReferences.CustomTweenRef.CustomTweenType("MoveTo", containerLeft, 
																	poz.x + 3, poz.y, poz.z,
																	0.5f,
																	iTween.EaseType.easeInExpo.ToString(),
																	true, "OnCompleteTween", 0, String.Empty);
																	
																	
			/////////right side
			GameObject containerRight = GameObject.Find("RightSide");
			
			Vector3 pozR = containerRight.transform.localPosition;
			
			ProjectReferences.CustomTweenRef.CustomTweenType("MoveTo", containerRight, 
																	pozR.x - 3, pozR.y, pozR.z,
																	0.5f,
																	iTween.EaseType.easeInExpo.ToString(),
																	true, "OnCompleteTween", 0, String.Empty);
		}
		
		public void EnableInstrutions()
		{
			for(int i = 0; i < ProjectReferences.MainCameraRef.transform.childCount; i++)
			{
				if(ProjectReferences.MainCameraRef.transform.GetChild(i).name == "Instructions")
				{
					ProjectReferences.MainCameraRef.transform.GetChild(i).gameObject.SetActive(true);
					break;
				}
			}
			
			dialogueHolderRef.SetActive(false);
		}
		
		public void DisableInstrutions()
		{
			for(int i = 0; i < ProjectReferences.MainCameraRef.transform.childCount; i++)
			{
				if(ProjectReferences.MainCameraRef.transform.GetChild(i).name == "Instructions")
				{
					ProjectReferences.MainCameraRef.transform.GetChild(i).gameObject.SetActive(false);
					break;
				}
			}
			
			dialogueHolderRef.SetActive(true);
		}
		
		/// <summary>
		/// Activates the dialogue, fills it in and blocks the menu until EnableInterface runs; it
		/// also resets the shown health to 100.
		/// </summary>
		public void EnableDialogue(string textToShow, string bossName)
		{
			activateMenu = false;

			// Looked up again here so that UpdateDamage(100) below writes to the current objects.
			referenceLifeBar = GameObject.Find("HUD_LifeBar");
			referanceDamage = GameObject.Find("CarDamage").GetComponent<TextMesh>();

			if(ProjectReferences.currentProfile == 0 || ProjectReferences.currentProfile == 2)
			{
				// The integer Range(0, 2) returns 0 or 1, so these profiles hear the start-level
				// voice half the time.
				if(UnityEngine.Random.Range(0, 2) > 0)
				{
					ProjectReferences.SoundManagerRef.AddFxSound("Character" + ProjectReferences.currentProfile + "_StartLevel", 1, false);
				}
			}

			UpdateDamage(100);

			// DialogueHolder is found via the camera's children because it may be inactive; it
			// must be activated before the GameObject.Find calls below can see its contents.
			for(int i = 0; i < ProjectReferences.MainCameraRef.transform.childCount; i++)
			{
				if(ProjectReferences.MainCameraRef.transform.GetChild(i).name == "DialogueHolder")
				{
					dialogueHolderRef = ProjectReferences.MainCameraRef.transform.GetChild(i).gameObject;

					ProjectReferences.MainCameraRef.transform.GetChild(i).gameObject.SetActive(true);
					ProjectReferences.MainCameraRef.transform.GetChild(i).localPosition = new Vector3(0, 0, 1.1f);
					break;
				}
			}
			
			GameObject.Find("DialoguePicture").renderer.material.mainTexture = Resources.Load("Boss/" + bossName) as Texture2D;
			
			GameObject containerLeft = GameObject.Find("LeftSideDialogue");
			// The dialogue sides are anchored to the bottom-left and bottom-right screen corners
			// at depth 1.1.
			Vector3 tempPoz = ProjectReferences.MainCameraRef.camera.ScreenToWorldPoint(new Vector3(0,0,1.1f));
			containerLeft.transform.position = tempPoz; 
			
			GameObject containerRight = GameObject.Find("RightSideDialogue");
			tempPoz = ProjectReferences.MainCameraRef.camera.ScreenToWorldPoint(new Vector3(Screen.width, 0, 1.1f));
			containerRight.transform.position = tempPoz;

			GameObject instructions = GameObject.Find("LevelText");
			instructions.GetComponent<TextMesh>().text = textToShow;
			// The available line width is the world distance from the text to the RightTextMargin
			// marker, and the text is re-wrapped to fit it.
			float w = Vector3.Distance(instructions.transform.position, GameObject.Find("RightTextMargin").transform.position);
			instructions.GetComponent<TextMesh>().text = MeshTextBreaker.breakTextToMatchWidth(textToShow, instructions.GetComponent<TextMesh>(), w);
		}
		
		public void HideDialogue()
		{

			
			// Slides the dialogue 1 local unit down over 0.5 s; it is not deactivated here.
			ProjectReferences.AssetsloaderReference.CleanLoadedInterface();
			
			GameObject dialogHolder = GameObject.Find("DialogueHolder");
			Vector3 poz = dialogHolder.transform.localPosition;
			ProjectReferences.CustomTweenRef.CustomTweenType("MoveTo", GameObject.Find("DialogueHolder"), 
																	poz.x, poz.y - 1, poz.z,
																	0.5f,
																	iTween.EaseType.easeInExpo.ToString(),
																	true, "OnCompleteTween", 0, String.Empty);

		}
	}
