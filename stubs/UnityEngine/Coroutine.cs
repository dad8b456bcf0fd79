// Stand-in for UnityEngine.Coroutine (Unity engine API): a running coroutine, as returned by StartCoroutine.
using System.Collections;

namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		// What the last yield waits for: the frame it yielded in, a time or a load.
		internal int frame;
		internal double waitUntil;
		internal bool realtime;
		internal AsyncOperation waitFor;

		internal Coroutine()
		{
		}
	}
}
