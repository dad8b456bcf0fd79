// Stand-in for UnityEngine.ScriptableObject (Unity engine API): a data object outside any scene; gets Awake and OnEnable when created.
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			T so = (T)Activator.CreateInstance(typeof(T), true);
			EngineHost.Send(so, "Awake");
			EngineHost.Send(so, "OnEnable");
			return so;
		}
	}
}
