/*
 * On iOS and Android only, turns touch input into a zoom amount between 0 and 7.5 and passes it to
 * the camera's sniper-rifle state. With the rifle's default movement type, a finger is tracked by
 * finger id if it begins on this object's collider, found by raycasting from the HUD camera. Its
 * vertical drag changes the zoom and scrolls the knob texture. With HITMAN movement, a two-finger
 * pinch drives the zoom instead. Each time the player enters the scope, the zoom resets and the
 * main camera's field of view is set from the rifle's minimum zoom.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;
using tactical.objects.weapons;
using tactical.gamemode.sniper;
using tactical.camera;

//***********************************************************
//***Class - Zoom knob HUD object that controls zoom level***
//***********Zoom can be changed by dragging knob************
//***********************************************************

namespace tactical.menu
{
	public class ZoomHudKnob : MonoBehaviour
	{

		[SerializeField]
		Vector3 rotationAxis;

		/// <summary>
		/// Scales the drag. The pinch uses ten times this value.
		/// </summary>
		float zoomSpeed = 1.4f;

		[SerializeField]
		RawImage zoomImage;

		CameraController cameraController;
		/// <summary>
		/// Clamped to 0..maxZoomAmount after every change. Reset on enable and on scope entry.
		/// </summary>
		public float zoomAmount;
		float maxZoomAmount;
		/// <summary>
		/// True if the rifle was in scope last frame.
		/// </summary>
		bool startedZoom = false;
		Camera hudCamera;
		Joystick joystick;
		/// <summary>
		/// Last position of the tracked finger. Each move measures its delta from here.
		/// </summary>
		Vector2 oldPos;
		int uiLayerMask;
		GUIStyle style = new GUIStyle();
		float startUVScroll;

		//***********************************************************
		//Start - Initalize values and assosiate components
		//***********************************************************
		void Start()
		{
			zoomAmount = 0;
			maxZoomAmount = 7.5f;
			cameraController = GameObject.FindObjectOfType<CameraController>();
			hudCamera = GameObject.Find("HudCamera").GetComponent<Camera>();
			
			if(!hudCamera)
			{
				Debug.LogError("HudCamera is missing, make sure to use the Main Camera prefab");
			}

			// -1000 means no finger is holding the knob.
			zoomKnobTouchIndex = -1000;

			joystick = GameObject.FindObjectOfType<Joystick>();

			uiLayerMask = LayerMask.GetMask("UI");

			startUVScroll = zoomImage.uvRect.y;
		}
		
		//***********************************************************
		//OnEnable - Start zoom at default
		//***********************************************************
		void OnEnable()
		{
			zoomAmount = 0;
		}

		//***********************************************************
		//Update - Zoom in or out based on player input
		//***********************************************************
		void Update()
		{
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
			{
				Rifle.CameraMovementType movementType = ActiveSniperRifle.Instance.movementType;
			
				if(movementType != Rifle.CameraMovementType.HITMAN) //******DEFAULT ZOOM HANDELING******
				{
					if(Input.touchCount > 0)
					{
						for(int i = 0; i < Input.touchCount; i++)
						{
							// While not in scope, every touch clears the zoom and the tracked
							// finger each frame.
							if(!startedZoom)
							{
								oldPos = Input.GetTouch(i).position;
								zoomAmount = 0;
								zoomKnobTouchIndex = -1000;
							}
							
							if(zoomKnobTouchIndex == -1000)
							{
								if (Input.GetTouch(i).phase == TouchPhase.Began)
								{
									RaycastHit hit;
									Ray ray = hudCamera.ScreenPointToRay (Input.GetTouch(i).position);
						       		// Only the UI layer is tested, so the knob needs a collider on
						       		// that layer.
						       		if (Physics.Raycast(ray, out hit, float.MaxValue, uiLayerMask))
						       		{
						       			if(hit.collider.gameObject == this.gameObject)
										{
											zoomKnobTouchIndex = Input.GetTouch(i).fingerId;
											oldPos = Input.GetTouch(i).position;
											// Once the knob is grabbed, the remaining touches are
											// not scanned this frame.
											break;
										}
									}
								}
							}
							else
							{
								if (Input.GetTouch(i).fingerId == zoomKnobTouchIndex)
								{
									// Lifting or cancelling the finger releases the knob. Continue
									// skips the move handling for it.
									if(Input.GetTouch(i).phase == TouchPhase.Ended || Input.GetTouch(i).phase == TouchPhase.Canceled)
									{
										zoomKnobTouchIndex = -1000;
										continue;
									}
								}
								if (Input.GetTouch(i).fingerId == zoomKnobTouchIndex)
								{
									if(Input.GetTouch(i).phase == TouchPhase.Moved)
									{
										// Example: a finger moving up 50 px with a 0.02 s frame
										// adds 50 × 0.02 × 1.4 = 1.4. The texture offset drops by
										// 50 × 0.02 × 0.1 = 0.1.
										zoomAmount += (Input.GetTouch(i).position.y - oldPos.y) * Time.unscaledDeltaTime * zoomSpeed;
										float newYMoveAmount = zoomImage.uvRect.y - (Input.GetTouch(i).position.y - oldPos.y) * Time.unscaledDeltaTime * 0.1f;
										zoomAmount = Mathf.Clamp(zoomAmount, 0, maxZoomAmount);
										// The texture scrolls only while the zoom is strictly
										// inside its range, so the knob image stops at either end.
										if(zoomAmount >= 0.00001f && zoomAmount <= maxZoomAmount - 0.00001f)
											zoomImage.uvRect = new Rect(zoomImage.uvRect.x, newYMoveAmount, zoomImage.uvRect.width, zoomImage.uvRect.height);
										Zoom();
										// Must follow the zoom so the next move measures from this
										// position.
										oldPos = Input.GetTouch(i).position;
									}
								}
							}
						}
					}
				}
				//***ZOOM HANDLING WITH HITMAN MOVEMENT***
				else
				{
					// Pinch only runs with exactly two touches and only when GameHelpers reports
					// no moving touch and no button pressed last frame. IsZooming tells other code
					// a pinch is active.
					if(Input.touchCount == 2 && !GameHelpers.TouchIsMoving && !GameHelpers.ButtonPressedLastFrame)
					{
						GameHelpers.IsZooming = true;
								
						// Store both touches.
						Touch touchZero = Input.GetTouch(0);
						Touch touchOne = Input.GetTouch(1);
						
						// Find the position in the previous frame of each touch.
						Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
						Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
						
						// Find the magnitude of the vector (the distance) between the touches in each frame.
						float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
						float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;
						
						// Find the difference in the distances.
						float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
							
						// Example: fingers spreading from 100 to 120 px apart give a diff of -20.
						// With a 0.02 s frame this adds 20 × 0.02 × 14 = 5.6.
						zoomAmount += (-deltaMagnitudeDiff * Time.unscaledDeltaTime) * (zoomSpeed * 10);
											
						zoomAmount = Mathf.Clamp(zoomAmount, 0, maxZoomAmount);
						Zoom();
					}
					else if(GameHelpers.IsZooming && Input.touchCount == 0)
					{
						// The flag clears only once every finger has lifted.
						GameHelpers.IsZooming = false;
					}
				}
						
				//***********RESET ZOOM AMOUNT WHEN ZOOMING FIRST TIME******
				if(ActiveSniperRifle.Instance.IsInScope && !startedZoom)
				{
					// Example: a MinZoom of 4 gives a field of view of 60 / 4 = 15.
					zoomAmount = 0;
					startedZoom = true;
					Camera.main.fieldOfView = (60.0f / ActiveSniperRifle.Instance.RifleProperties.General.MinZoom);
				}
				
				// Stored for the scope-entry check in the next frame.
				startedZoom = ActiveSniperRifle.Instance.IsInScope;
			}
		}
		
		//***********************************************************
		//Zoom - Update the zoom value using the CameraSniperRifleState
		//***********************************************************
		public void Zoom()
		{
			// Any other camera state, or none, skips the zoom.
			if(cameraController && cameraController.ActiveState is CameraSniperRifleState)
			{
				((CameraSniperRifleState)cameraController.ActiveState).UpdateZoom(zoomAmount, maxZoomAmount);
			}
		}
		
		/// <summary>
		/// Finger id of the touch holding the knob, or -1000 when none.
		/// </summary>
		public int zoomKnobTouchIndex { get; set; }
		
		public static string name1 = "hi";
	}
}
