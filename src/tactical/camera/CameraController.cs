using UnityEngine;

namespace tactical.camera
{
	/// <summary>
	/// Camera state machine of the player camera. The sniper game starts in the scoped rifle
	/// state.
	/// </summary>
	public class CameraController : MonoBehaviour
	{
		private CameraState activeState;

		/// <summary>
		/// The current camera state.
		/// </summary>
		public CameraState ActiveState
		{
			get { return activeState; }
		}

		void Awake()
		{
			activeState = new CameraSniperRifleState();
		}
	}
}
