/*
 * Reparents movementRootTransform under a platform's root so it rides along. On detach it
 * unparents it, adds the platform's velocity to every Rigidbody beneath it and restores the local
 * scale recorded on attach.
 */
using UnityEngine;

namespace tactical.misc
{
	public class MovingPlatformAttached : MonoBehaviour
	{
		[Tooltip("Root-transform that should ride with platform")]
		[SerializeField]
		private Transform movementRootTransform;

		MovingPlatform platform;
		bool hasBeenAttached;//too task specific
		Vector3 scaleBefore;//too task specific for now
		
		public bool IsAttached
		{
			get { return platform != null; }
		}
		
		public void AttachTo(MovingPlatform p)
		{
			scaleBefore = transform.localScale;

			// After the first attach, later calls only record the current scale and return, so the
			// object attaches to a platform at most once.
			if(hasBeenAttached) return;

			platform = p;
			movementRootTransform.SetParent(platform.MovementRootTransform);
			hasBeenAttached = true;
			Debug.Log("Attaching");
		}
		public void DetachFrom(MovingPlatform p)
		{
			Vector3 platformVelocity = platform.CurrentVelocity;
			movementRootTransform.SetParent(null);
			Rigidbody[] childrenRB = movementRootTransform.GetComponentsInChildren<Rigidbody>();
			for(int i=0; i < childrenRB.Length; ++i)
			{
				childrenRB[i].velocity += platformVelocity;
			}
			platform = null;
			transform.localScale = scaleBefore;
			Debug.Log("Detaching");
		}
	}
}
