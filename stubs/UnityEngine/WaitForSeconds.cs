// Stand-in for UnityEngine.WaitForSeconds and WaitForSecondsRealtime (Unity engine API): coroutine waits in scaled and unscaled time.
namespace UnityEngine
{
	public sealed class WaitForSeconds
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public class WaitForSecondsRealtime
	{
		internal readonly float m_Time;

		public WaitForSecondsRealtime(float time)
		{
			m_Time = time;
		}
	}
}
