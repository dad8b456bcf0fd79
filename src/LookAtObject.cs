/*
 * Each frame turns this object part of the way toward the target transform, with one axis of the
 * offset ignored. Nothing happens while the target is unassigned.
 */
using UnityEngine;

public class LookAtObject : MonoBehaviour {
	private enum RotationAxis {
		ROTATE_X,
		ROTATE_Y,
		ROTATE_Z
	}

	[SerializeField]
	private Transform lookAtTransform;

	[SerializeField]
	private RotationAxis rotateAroundAxis = RotationAxis.ROTATE_Y;

	public float turnSpeed = 1f;

	private void Update() {
		if ( lookAtTransform != null ) {
			var targetDir = lookAtTransform.position - transform.position;

			// The chosen axis component is zeroed before LookRotation, so the default ROTATE_Y
			// keeps the facing horizontal. The Slerp fraction is turnSpeed × deltaTime, e.g. 1 ×
			// 0.016 covers about 1.6% of the remaining angle per frame, so the turn eases in.
			if ( rotateAroundAxis == RotationAxis.ROTATE_X ) {
				targetDir.x = 0f;
				transform.rotation = Quaternion.Slerp( transform.rotation, Quaternion.LookRotation( targetDir ), turnSpeed * Time.deltaTime );
			}
			else if ( rotateAroundAxis == RotationAxis.ROTATE_Z ) {
				targetDir.z = 0f;
				transform.rotation = Quaternion.Slerp( transform.rotation, Quaternion.LookRotation( targetDir ), turnSpeed * Time.deltaTime );
			}
			else {
				targetDir.y = 0f;
				transform.rotation = Quaternion.Slerp( transform.rotation, Quaternion.LookRotation( targetDir ), turnSpeed * Time.deltaTime );
			}
		}
	}
}
