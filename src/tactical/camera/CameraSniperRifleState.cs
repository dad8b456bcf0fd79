using UnityEngine;
using tactical.objects.weapons;
using tactical.objects.weapons.RifleParts;

namespace tactical.camera
{
	/// <summary>
	/// Camera state while looking through the scope of the active sniper rifle.
	/// </summary>
	public class CameraSniperRifleState : CameraState
	{
		/// <summary>
		/// Maps the zoom knob value (0..maxZoomAmount) onto the rifle's scope zoom, from MinZoom
		/// to MaxZoom, and sets the main camera's field of view to 60 / zoom. For example MinZoom
		/// 2, MaxZoom 8 and half the knob range give a zoom of 5 and a 12 degree field of view.
		/// </summary>
		public void UpdateZoom(float zoomAmount, float maxZoomAmount)
		{
			GeneralDesc general = ActiveSniperRifle.Instance.RifleProperties.General;
			float zoom = Mathf.Lerp(general.MinZoom, general.MaxZoom, zoomAmount / maxZoomAmount);
			Camera.main.fieldOfView = 60.0f / zoom;
		}
	}
}
