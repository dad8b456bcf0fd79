// Stand-in for UnityEngine.Object (Unity engine API): base of engine objects, with Unity's "fake null" for destroyed objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private string m_Name = "";
		internal bool m_Destroyed;

		public string name
		{
			get { return this is Component c ? c.gameObject.name : m_Name; }
			set
			{
				if (this is Component c)
					c.gameObject.name = value;
				else
					m_Name = value;
			}
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : (other == null && !this);
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		// A destroyed object compares equal to null.
		public static bool operator ==(Object x, Object y)
		{
			bool xNull = x is null || x.m_Destroyed;
			bool yNull = y is null || y.m_Destroyed;
			if (xNull || yNull)
				return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object exists)
		{
			return !(exists is null) && !exists.m_Destroyed;
		}

		// Takes effect at the end of the frame (OnDisable, OnDestroy).
		public static void Destroy(Object obj)
		{
			if (obj)
				EngineHost.QueueDestroy(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj)
				EngineHost.DestroyNow(obj);
		}

		// Keeps the root GameObject (of a component too) across scene loads.
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
				go.m_KeepOnLoad = true;
		}

		// Components (enabled or not) and GameObjects that are active in the hierarchy.
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> result = new List<Object>();
			foreach (GameObject go in EngineHost.s_Objects)
			{
				if (go.m_Destroyed || !go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					result.Add(go);
				foreach (Component c in go.m_Components)
				{
					if (type.IsInstanceOfType(c))
						result.Add(c);
				}
			}
			return result.ToArray();
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			Object[] all = FindObjectsOfType(typeof(T));
			T[] result = new T[all.Length];
			Array.Copy(all, result, all.Length);
			return result;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		// Clones a GameObject hierarchy; references inside the copied hierarchy point at the copies.
		public static Object Instantiate(Object original)
		{
			return Serialization.Instantiate(original, null, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Serialization.Instantiate(original, null, true, position, rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			return Serialization.Instantiate(original, parent, true, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}
	}
}
