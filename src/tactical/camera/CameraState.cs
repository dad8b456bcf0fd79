namespace tactical.camera
{
	/// <summary>
	/// Base of the states a CameraController switches between.
	/// </summary>
	public abstract class CameraState
	{
	}
}
