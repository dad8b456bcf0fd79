// Stand-in for UnityEngine.AsyncOperation (Unity engine API): progress of an asynchronous scene load; yield it to wait for it.
namespace UnityEngine
{
	public class AsyncOperation
	{
		internal float m_Progress;
		internal bool m_IsDone;

		internal AsyncOperation()
		{
		}

		public bool isDone { get { return m_IsDone; } }

		// Up to 0.9 while loading, 1 when done.
		public float progress { get { return m_Progress; } }
	}
}
