using UnityEngine;

namespace tactical.misc
{
	/// <summary>
	/// The one place game code sets the time scale: 0 freezes game time (summary screen), 1 runs
	/// it normally.
	/// </summary>
	public static class TimeScaleManager
	{
		public static void SetTimeScale(float scale)
		{
			Time.timeScale = scale;
			Debug.Log("TimeScaleManager: Time scale set to " + scale);
		}
	}
}
