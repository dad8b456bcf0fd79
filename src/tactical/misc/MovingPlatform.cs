/*
 * Estimates the platform's velocity each frame and checks each tracked rider against
 * attachedTrigger with MathHelpers.PointInOrientedBounds, attaching riders inside it and detaching
 * riders outside it. Calls happen only on a change of state. MovingPlatformAttached reads
 * MovementRootTransform and CurrentVelocity back during those calls.
 */
using UnityEngine;

namespace tactical.misc
{
	public class MovingPlatform : MonoBehaviour
	{
		[Tooltip("Root-transform of moving platform")]
		[SerializeField]
		private Transform movementRootTransform;
		[Tooltip("Ref to trigger-object representing attached area")]
		[SerializeField]
		private BoxCollider attachedTrigger;
		[Tooltip("List of object(s) to track")]
		[SerializeField]
		private MovingPlatformAttached[] trackedObjectsArray;
		
		Vector3 positionLastFrame;
		Vector3 approxLinearVelocity;

		public Transform MovementRootTransform
		{
			get { return movementRootTransform; }
		}
		public Vector3 CurrentVelocity
		{
			get { return approxLinearVelocity; }
		}
	
		// Update is called once per frame
		void Update()
		{
			//approximate linear velocity last frame
			approxLinearVelocity = this.transform.position - positionLastFrame;
			// Dividing the position change by the frame time gives units per second: 0.1 units
			// moved in a 0.02 s frame gives 5.
			approxLinearVelocity /= Time.deltaTime;

			//update position buffer
			positionLastFrame = this.transform.position;

			//test position of tracked objects
			{
				MovingPlatformAttached currentObject = null;
				for(int i=0; i < trackedObjectsArray.Length; ++i)
				{
					currentObject = trackedObjectsArray[i];
					if(MathHelpers.PointInOrientedBounds(currentObject.transform.position, attachedTrigger))
					{
						if(!currentObject.IsAttached)
						{
							//attach
							currentObject.AttachTo(this);
						}
					}
					else
					{
						if(currentObject.IsAttached)
						{
							//detach
							currentObject.DetachFrom(this);
						}
					}
				}
			}
		}
	}
}
