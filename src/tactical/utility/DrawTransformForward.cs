/*
 * Draws an editor gizmo line from this object along its forward direction, raylength units long,
 * in rayColor, whether or not the object is selected.
 */
using UnityEngine;

namespace tactical.utility{
	public class DrawTransformForward : MonoBehaviour {


		[SerializeField]private Color rayColor = Color.white;
		
		[SerializeField]private float raylength = 10f;
		
		void OnDrawGizmos()
		{
			Gizmos.color = rayColor;
			Gizmos.DrawLine (this.transform.position, this.transform.position + this.transform.forward*raylength);

		}
	}
}
