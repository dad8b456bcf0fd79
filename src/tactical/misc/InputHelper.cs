/*
 * Static helpers turn raw Unity input into gestures: double clicks, pinch or scroll zoom,
 * two-finger or middle-button pan, drag rotation and horizontal swipes. Each method checks the
 * platform first, reading touches on Android and iPhone players and the mouse everywhere else. The
 * double-click and swipe helpers keep their progress in static fields shared by every caller, so
 * they are meant to be polled once per frame from one place. The other helpers read only the
 * current frame's input and report through out or ref flags.
 */
using UnityEngine;

namespace tactical.misc {
	public class InputHelper : MonoBehaviour {

		/// <summary>
		/// These fields are shared by both HandleDoubleClick overloads. A first click sets oneClick
		/// and stamps lastClickTime, and any second qualifying click before the timeout fires, even
		/// on another target or through the other overload.
		/// </summary>
		private static bool oneClick = false;
		private static float lastClickTime = 0;
		private static float maxTimeBetweenClicks = 0.4f;
		private static Vector2 doubleClickStartPosition = Vector2.zero;
		private static float epsilonScreenSizeFraction = 0.0625f;

		/// <summary>
		/// Returns true on the frame a second click or tap hits aTarget, within 5000 units. A touch
		/// counts only at Ended, and only if the finger drifted less than a sixteenth of the screen
		/// height since Began (67.5 pixels at 1080 tall). A hit on either the collider or its
		/// bounds box counts.
		/// </summary>
		public static bool HandleDoubleClick( Collider aTarget, Camera cameraToUseForRayCast ) {
			if ( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer ) {
				if ( Input.touchCount == 1 ) {
					Touch touch = Input.GetTouch( 0 );
					if ( touch.phase == TouchPhase.Began ) {
						doubleClickStartPosition = touch.position;
					}
					else if ( touch.phase == TouchPhase.Ended ) {
						if ( (doubleClickStartPosition - touch.position).magnitude < Screen.height * epsilonScreenSizeFraction ) {
							Ray ray = cameraToUseForRayCast.ScreenPointToRay( touch.position );
							RaycastHit hit;
							if ( aTarget.Raycast( ray, out hit, 5000f ) || aTarget.bounds.IntersectRay( ray ) ) {
								if ( oneClick == false ) {
									oneClick = true;
									lastClickTime = Time.time;
								}
								else {
									oneClick = false;
									return true;
								}
							}
						}
					}
				}
			}
			else {
				if ( Input.GetMouseButtonDown( 0 ) ) {
					Ray ray = cameraToUseForRayCast.ScreenPointToRay( Input.mousePosition );
					Debug.DrawRay( ray.origin, ray.direction, Color.cyan, 50 );
					RaycastHit hit;
					if ( aTarget.Raycast( ray, out hit, 5000f ) ) {
						if ( oneClick == false ) {
							oneClick = true;
							lastClickTime = Time.time;
						}
						else {
							oneClick = false;
							return true;
						}
					}
				}
			}
			//reset oneClick
			if ( oneClick == true && Time.time - lastClickTime > maxTimeBetweenClicks ) {
				oneClick = false;
			}
			return false;
		}

		/// <summary>
		/// The same double-click logic without a target: any tap at Began or any left mouse press
		/// counts, with no position check.
		/// </summary>
		public static bool HandleDoubleClick() {
			if ( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer ) {
				if ( Input.touchCount == 1 ) {
					Touch touch = Input.GetTouch( 0 );
					if ( touch.phase == TouchPhase.Began ) {
						Ray r = Camera.main.ScreenPointToRay( touch.position );
						if ( !oneClick ) {
							oneClick = true;
							lastClickTime = Time.time;
						}
						else {
							oneClick = false;
							return true;
						}
					}
				}
			}
			else {
				if ( Input.GetMouseButtonDown( 0 ) ) {
					Ray r = Camera.main.ScreenPointToRay( Input.mousePosition );
					if ( !oneClick ) {
						oneClick = true;
						lastClickTime = Time.time;
					}
					else {
						oneClick = false;
						return true;
					}
				}
			}
			//reset oneClick
			if ( oneClick == true && Time.time - lastClickTime > maxTimeBetweenClicks ) {
				oneClick = false;
			}
			return false;
		}

		/// <summary>
		/// With exactly two touches this returns the change in finger spacing: spacing that shrinks
		/// from 200 to 150 pixels gives +50, and spreading gives a negative value. On desktop,
		/// scrolling back gives +10 and forward gives -10. Any other input returns 0 and clears
		/// playerInteracted.
		/// </summary>
		public static float CalculateZoom( out bool playerInteracted ) {
			if ( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer ) {
				if ( Input.touchCount == 2 ) {
					Touch touchZero = Input.GetTouch( 0 );
					Touch touchOne = Input.GetTouch( 1 );

					Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
					Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
					float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
					float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;
					float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

					playerInteracted = true;
					return deltaMagnitudeDiff;
				}
			}
			else {
				float offsetVal = 10f;

				if ( Input.GetAxis( "Mouse ScrollWheel" ) < 0 ) // back
				{
					playerInteracted = true;
					return offsetVal;
				}
				else if ( Input.GetAxis( "Mouse ScrollWheel" ) > 0 ) // forward
				{
					playerInteracted = true;
					return -offsetVal;
				}
			}

			playerInteracted = false;
			return 0;
		}

		/// <summary>
		/// Two touches set interacted even when they are not both moving, and zero is then
		/// returned. When both move, half of the first touch's delta is used, so (20, -8) gives
		/// (10, -4). On desktop, the middle button returns the raw Mouse X and Mouse Y axes.
		/// </summary>
		public static Vector2 CalculatePan( out bool interacted ) {
			interacted = false;
			if ( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer ) {
				if ( Input.touchCount == 2 ) {
					Touch touchZero = Input.GetTouch( 0 );
					Touch touchOne = Input.GetTouch( 1 );
					interacted = true;

					if ( touchZero.phase == TouchPhase.Moved && touchOne.phase == TouchPhase.Moved ) {
						float x = touchZero.deltaPosition.x * 0.5f;
						float y = touchZero.deltaPosition.y * 0.5f;
						return new Vector2( x, y );
					}
				}
				else {
					interacted = false;
				}
			}
			else {
				if ( Input.GetMouseButton( 2 ) ) // middle mouse button
				{
					float x = Input.GetAxis( "Mouse X" );
					float y = Input.GetAxis( "Mouse Y" );
					interacted = true;
					return new Vector2( x, y );
				}
			}
			return Vector2.zero;
		}

		/// <summary>
		/// Only ever sets the ref flags to true, so the caller must clear them. A touch or
		/// left-press start sets firstTap and returns zero for that frame. A touch drag returns
		/// (-dx, dy) × 0.1, e.g. (30, 10) gives (-3, 1). A held mouse button returns the negated
		/// Mouse X and the Mouse Y axis.
		/// </summary>
		public static Vector2 CalculateRotation( ref bool firstTap, ref bool isInputPressedDown ) {
			if ( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer ) {
				if ( Input.touchCount == 1 ) {
					Touch touchZero = Input.GetTouch( 0 );

					if ( touchZero.phase == TouchPhase.Began )
					{
						firstTap = true;
						return Vector2.zero;
					}
					else if ( touchZero.phase == TouchPhase.Stationary ) {
						isInputPressedDown = true;
					}

					if ( touchZero.phase == TouchPhase.Moved )
					{
						return new Vector2( -touchZero.deltaPosition.x * 0.1f, touchZero.deltaPosition.y * 0.1f );
					}
				}
			}
			else {
				//mouse down
				if ( Input.GetMouseButtonDown( 0 ) ) // left mouse button
				{
					firstTap = true;
					return Vector2.zero;
				}

				// mouse still moved
				if ( Input.GetMouseButton( 0 ) ) // left mouse button
				{
					isInputPressedDown = true;
					return new Vector2( -Input.GetAxis( "Mouse X" ), Input.GetAxis( "Mouse Y" ) );
				}
			}
			return Vector2.zero;
		}

		#region swipe

		private static bool couldBeSwipe = false;
		private static Vector2 startPos = Vector2.zero;
		private static float startTime = 0;

		private static float minSwipeDist = 30.0f;
		private static float maxSwipeTime = 10f;

		public static void ResetSwipe() {
			couldBeSwipe = false;
		}

		/// <summary>
		/// Follows the first touch from Began and returns 1 for a leftward swipe, -1 for a
		/// rightward one and 0 otherwise. The swipe must come within maxSwipeTime seconds of Began.
		/// </summary>
		public static int UpdateSwipe() {
			if ( Input.touchCount > 0 ) {
				var touch = Input.touches[0];

				switch ( touch.phase ) {
					case TouchPhase.Began:
						couldBeSwipe = true;
						startPos = touch.position;
						startTime = Time.time;
						break;
					case TouchPhase.Moved:
						{
							float deltaTime = Time.time - startTime;
							float deltaDistance = (touch.position - startPos).magnitude;

							// While moving, the threshold is 30 × 30 × 2 = 1800 pixels, against 30
							// pixels at Ended. Reporting here clears couldBeSwipe, so the same
							// touch cannot report twice.
							if ( couldBeSwipe && deltaTime < maxSwipeTime && deltaDistance > minSwipeDist * minSwipeDist * 2 ) {
								float swipeValue = Mathf.Sign( touch.position.x - startPos.x );

								couldBeSwipe = false;

								if ( swipeValue < 0 )
									return 1;
								if ( swipeValue > 0 )
									return -1;
							}
						}
						break;
					case TouchPhase.Stationary:
						break;
					case TouchPhase.Ended:
						{
							// Check if the time since the swipe started is less than the maximum desired.
							float deltaTime = Time.time - startTime;
							float deltaDistance = (touch.position - startPos).magnitude;

							if ( couldBeSwipe && deltaTime < maxSwipeTime && deltaDistance > minSwipeDist ) {
								float swipeValue = Mathf.Sign( touch.position.x - startPos.x );

								if ( swipeValue < 0 )
									return 1;
								if ( swipeValue > 0 )
									return -1;
							}
						}
						break;
				}
			}
			return 0;
		}

		#endregion swipe
	}
}
