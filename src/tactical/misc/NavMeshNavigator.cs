/*
 * Steps through the corners of a NavMeshPath, moving on to the next corner once the soldier is
 * close to the current one and setting DestinationReached after the last. Update does this only
 * while moveActive is set. RenderLastPath draws the stored path for debugging.
 */
using UnityEngine;

namespace tactical.misc
{
	public class NavMeshNavigator : MonoBehaviour
	{
		bool destinationReached;
		Vector3 destinationPosition;
		bool turnActive;
		UnityEngine.AI.NavMeshPath navMeshPath;
		int currentNavigationCornerIndex;
		characters.SoldierBaseController soldierController;
		[SerializeField]
		private static float cornerReachedRangeSqr = 0.1f;

		float Velocity = 0;// Current velocity
		[SerializeField]
		private float walkVelocity = 0.5f;
		[SerializeField]
		private float runVelocity = 1;
		[SerializeField]
		private float slowingRadius = 1;
		[SerializeField]
		private float maxVelocity = 1;
		private Vector3 targetRotation = new Vector3();
		private bool moveActive;
		private bool walkBackwards;
	
		//properties
		public bool DestinationReached
		{
			get { return destinationReached; }
		}

		// Use this for initialization
		void Start()
		{
			navMeshPath = new UnityEngine.AI.NavMeshPath();
			soldierController = GetComponent<characters.SoldierBaseController>();
		}

		void UpdateMovement()
		{
			// The squared threshold 0.1 means a corner counts as reached within about 0.32 units.
			if((navMeshPath.corners[currentNavigationCornerIndex] - soldierController.transform.position).sqrMagnitude < cornerReachedRangeSqr)
			{
				currentNavigationCornerIndex ++;
				if(currentNavigationCornerIndex >= navMeshPath.corners.Length)
				{
					// Returning here keeps the advanced index from being used past the end of the
					// corners array.
					destinationReached = true;
					moveActive = false;
					return;
				}
			}
			// Heading
			Vector3 _dir = navMeshPath.corners[currentNavigationCornerIndex] - soldierController.transform.position;
			_dir.Normalize();

			_dir *= Velocity;
		}


		// Update is called once per frame
		void Update()
		{
			if (moveActive)
			{
				UpdateMovement();
			}
		}

		public void RenderLastPath()
		{
			if (navMeshPath != null)
			{
				for(int i=1; i < navMeshPath.corners.Length; ++i)
				{
					// Corners are lifted one unit so the red lines show above the ground.
					Debug.DrawLine(navMeshPath.corners[i-1] + Vector3.up, navMeshPath.corners[i] + Vector3.up, Color.red);
				}
			}
		}
	}
}
