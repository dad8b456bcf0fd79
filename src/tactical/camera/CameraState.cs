using UnityEngine;

namespace tactical.camera
{
	/// <summary>
	/// Base of the states a CameraController switches between.
	/// </summary>
	public abstract class CameraState
	{
		protected CameraController controller;

		protected CameraState(CameraController owner)
		{
			controller = owner;
		}

		/// <summary>
		/// The camera this state drives: the controller's own camera, else the main camera.
		/// </summary>
		protected Camera StateCamera
		{
			get
			{
				Camera cam = controller.GetComponent<Camera>();
				if (!cam)
				{
					cam = Camera.main;
				}
				return cam;
			}
		}
	}
}
