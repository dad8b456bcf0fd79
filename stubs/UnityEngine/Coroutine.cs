// Stand-in for UnityEngine.Coroutine (Unity engine API): a running coroutine, as returned by StartCoroutine; yield it to wait for it.
using System.Collections;

namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		// What the last yield waits for: the frame it yielded in, a time, another coroutine or a load.
		internal int frame;
		internal double waitUntil;
		internal bool realtime;
		internal object waitFor;

		internal Coroutine()
		{
		}
	}
}
