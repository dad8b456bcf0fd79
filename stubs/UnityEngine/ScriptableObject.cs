// Stand-in for UnityEngine.ScriptableObject (Unity engine API): a data object outside any scene; gets Awake and OnEnable when created.
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			EngineHost.Send(so, "Awake");
			EngineHost.Send(so, "OnEnable");
			return so;
		}
	}
}
