using UnityEngine;

namespace tactical.misc {
	public class MathHelpers {
		/// <summary>
		/// Projects P onto the line through A and B; with segmentClamp the result stays between A
		/// and B. A and B must differ, or the division gives NaN.
		/// </summary>
		public static Vector3 GetClosestPoint( Vector3 A, Vector3 B, Vector3 P, bool segmentClamp ) {
			var AP = P - A;       //Vector from A to P   
			var AB = B - A;       //Vector from A to B  

			var sqrMagnitudeAB = AB.x * AB.x + AB.y * AB.y + AB.z * AB.z;     //Magnitude of AB vector (it's length squared)     
			float ABAPproduct = AP.x * AB.x + AP.y * AB.y + AP.z * AB.z;    //The DOT product of a_to_p and a_to_b     
			// E.g. A (0,0,0), B (10,0,0), P (3,5,0): dot 30, squared length 100, t 0.3, point
			// (3,0,0).
			float distance = ABAPproduct / sqrMagnitudeAB;                    //The normalized "distance" from a to your closest point  

			if ( segmentClamp ) {
				if ( distance < 0 ) {
					distance = 0;
				}
				else if ( distance > 1 ) {
					distance = 1;
				}
			}

			return A + AB * distance; //The closest point
		}

		/// <summary>
		/// Speed factor over lerpTime 0 to 1: rises from staticSpeed to 1 over the first
		/// speedAdjustmentTime, holds 1, then falls back at the end. E.g. staticSpeed 0.2,
		/// adjustment 0.25, time 0.1 gives 0.2 + 0.8 * 0.4 = 0.52. speedAdjustmentTime must be
		/// above zero.
		/// </summary>
		public static float SmoothLerp( float staticSpeed, float speedAdjustmentTime, float lerpTime ) {
			float targetLerpSpeed = 1.0f;
			float deltaSpeedRange = 1.0f - staticSpeed;

			if ( lerpTime < speedAdjustmentTime ) {
				targetLerpSpeed = staticSpeed + deltaSpeedRange * (lerpTime / speedAdjustmentTime);
			}
			else if ( lerpTime > (1.0f - speedAdjustmentTime) ) {
				targetLerpSpeed = staticSpeed + deltaSpeedRange * (1.0f - lerpTime) / speedAdjustmentTime;
			}

			return targetLerpSpeed;
		}

		public static bool PointInOrientedBounds( Vector3 pointToTest, BoxCollider col, float marginInsideBox = 0 ) {
			// We transport the point to test in the coord. syst. of the collider
			Vector3 localPoint = col.transform.InverseTransformPoint( pointToTest );

			// We fetch the bounds of our collider
			Bounds bounds = col.bounds;

			// We adjust the bounds to be as close as the collider
			bounds.size = col.size - new Vector3( marginInsideBox, 0, marginInsideBox );
			bounds.center = col.center;

			// We can now check if the testPoint is inside the bounds
			return bounds.Contains( localPoint );
		}

		public static Vector3 ClosestPointInOrientedBounds( Vector3 pointToTest, Collider col ) {
			// We transport the point to test in the coord. syst. of the collider
			Vector3 localPoint = col.transform.InverseTransformPoint( pointToTest );

			// We fetch the bounds of our collider
			Bounds bounds = col.bounds;

			// We use unit bounds around the local origin
			bounds.size = Vector3.one;
			bounds.center = Vector3.zero;

			// We return the closest point on the bounds in world space
			return col.transform.TransformPoint( bounds.ClosestPoint( localPoint ) );
		}

		public static bool RayIntersectsOrientedCollider( Collider collider, Ray ray, float maxDistance, out Vector3 intersectPoint ) {
			RaycastHit hit;
			if ( collider.Raycast( ray, out hit, maxDistance ) ) {
				intersectPoint = hit.point;
				return true;
			}

			intersectPoint = Vector3.zero;
			return false;
		}

		/// <summary>
		/// Wraps into 0 to 360 with both ends kept: 720 gives 360, -360 gives 0.
		/// </summary>
		public static float ToStandardDegreeAngle( float angle ) {
			while ( angle < 0 ) {
				angle += 360;
			}
			while ( angle > 360 ) {
				angle -= 360;
			}

			return angle;
		}
	}
}
