// Stand-in for UnityEngine.MonoBehaviour (Unity engine API): a script component; message methods are found by name.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		// Lifecycle state: not copied by Instantiate.
		[NonSerialized] internal bool m_Awoken;
		// OnEnable was sent and OnDisable not yet.
		[NonSerialized] internal bool m_EnabledState;
		[NonSerialized] internal bool m_StartQueued;
		[NonSerialized] internal bool m_Started;

		public static void print(object message)
		{
			Debug.Log(message);
		}

		// Calls the named method of this script after time seconds of game time.
		public void Invoke(string methodName, float time)
		{
			EngineHost.s_Invokes.Add(new EngineHost.InvokeTimer { owner = this, method = methodName, at = Time.s_Time + time, frame = Time.s_FrameCount });
		}

		// Runs the routine up to its first yield now; it stops when this object is deactivated or destroyed.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return EngineHost.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null, false);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			return StartCoroutine(methodName, value, true);
		}

		private Coroutine StartCoroutine(string methodName, object value, bool withValue)
		{
			MethodInfo method = EngineHost.FindMethod(GetType(), methodName, withValue ? 1 : 0);
			IEnumerator routine = (IEnumerator)method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, withValue ? new[] { value } : null, null);
			return EngineHost.StartCoroutine(this, routine, methodName);
		}

		// Stops every coroutine of this script that was started by this method name.
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in EngineHost.s_Coroutines)
			{
				if (co.owner == this && co.methodName == methodName)
					co.done = true;
			}
		}
	}
}
