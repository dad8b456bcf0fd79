// Stand-in for UnityEngine.Animator (Unity engine API): holds whether it is in playback mode; animates nothing.
namespace UnityEngine
{
	public sealed class Animator : Behaviour
	{
		// Whether the animator is in playback mode (set by StartPlayback, cleared by StopPlayback).
		internal bool inPlayback;

		public void StartPlayback()
		{
			inPlayback = true;
		}

		public void StopPlayback()
		{
			inPlayback = false;
		}
	}
}
