// Stand-in for UnityEngine.GameObject (Unity engine API): a named, taggable, layered holder of components in a transform hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_KeepOnLoad;
		internal bool m_BeingDestroyed;
		// A prefab asset (from Resources) or a clone being built: not in the scene, gets no messages.
		internal bool m_IsAsset;

		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
		}

		internal GameObject(string name, bool asset)
		{
			this.name = name;
			m_IsAsset = asset;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (!asset)
				EngineHost.s_Objects.Add(this);
		}

		public Transform transform { get { return m_Transform; } }

		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
				{
					if (!t.m_GameObject.m_ActiveSelf)
						return false;
				}
				return true;
			}
		}

		// Old (Unity 4) spelling of SetActive.
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		// Sends Awake/OnEnable or OnDisable to the scripts below whose state changes.
		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
				return;
			m_ActiveSelf = value;
			EngineHost.RefreshHierarchy(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T), true);
		}

		// Adds [RequireComponent] types first when asked; a Transform type replaces the transform.
		internal Component AddComponent(Type type, bool addRequired)
		{
			if (addRequired)
				AddRequiredComponents(type);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			if (c is Transform t)
			{
				m_Transform.ReplaceWith(t);
				m_Components[m_Components.IndexOf(m_Transform)] = t;
				m_Transform = t;
				return t;
			}
			m_Components.Add(c);
			if (c is MonoBehaviour mb && !m_IsAsset)
			{
				EngineHost.s_Behaviours.Add(mb);
				EngineHost.Refresh(mb);
			}
			return c;
		}

		internal void AddRequiredComponents(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (r.m_Type0 != null && GetComponent(r.m_Type0) == null)
					AddComponent(r.m_Type0, true);
			}
		}

		internal Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
			{
				if (type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components)
			{
				if (c is T t)
					return t;
			}
			return default(T);
		}

		internal T[] GetComponents<T>()
		{
			List<T> result = new List<T>();
			foreach (Component c in m_Components)
			{
				if (c is T t)
					result.Add(t);
			}
			return result.ToArray();
		}

		// This object first, then its children depth first; inactive objects only when asked.
		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> result = new List<T>();
			foreach (GameObject go in Hierarchy())
			{
				if (includeInactive || go.activeInHierarchy)
					result.AddRange(go.GetComponents<T>());
			}
			return result.ToArray();
		}

		// This object first, then its parents; active objects only.
		internal T GetComponentInParent<T>()
		{
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
			{
				if (!t.m_GameObject.activeInHierarchy)
					continue;
				T found = t.m_GameObject.GetComponent<T>();
				if (found != null)
					return found;
			}
			return default(T);
		}

		// The first active object with this name, in creation order.
		public static GameObject Find(string name)
		{
			foreach (GameObject go in EngineHost.s_Objects)
			{
				if (!go.m_Destroyed && go.name == name && go.activeInHierarchy)
					return go;
			}
			return null;
		}

		// This object and everything below it, parents before children.
		internal List<GameObject> Hierarchy()
		{
			List<GameObject> result = new List<GameObject>();
			AddHierarchy(result);
			return result;
		}

		private void AddHierarchy(List<GameObject> result)
		{
			result.Add(this);
			foreach (Transform child in m_Transform.m_Children)
				child.m_GameObject.AddHierarchy(result);
		}
	}
}
