// Stand-in for the Unity engine's player loop (Unity engine API host side): steps frames, loads scenes and feeds platform, screen and input; never called by game code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal sealed class InvokeTimer
		{
			internal MonoBehaviour owner;
			internal string method;
			internal double at;
			internal int frame;
		}

		private sealed class PendingLoad
		{
			internal string name;
			internal AsyncOperation operation;
		}

		// Scene objects and scripts in creation order.
		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static readonly List<InvokeTimer> s_Invokes = new List<InvokeTimer>();
		private static readonly List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();
		private static readonly List<Object> s_PendingDestroy = new List<Object>();
		private static readonly List<PendingLoad> s_PendingLoads = new List<PendingLoad>();
		private static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		private static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static string s_ActiveScene = "";

		// Set when the game calls Application.Quit.
		public static bool QuitRequested { get; internal set; }

		// One frame: pending Starts, triggers, Update, coroutines and Invoke timers, LateUpdate,
		// then pending Destroys and scene loads.
		public static void Step(float seconds = 1f / 60f)
		{
			Time.Advance(seconds);
			Input.BeginFrame();
			RunStarts();
			Physics.ProcessTriggers();
			SendToStarted("Update");
			RunCoroutines();
			RunInvokes();
			SendToStarted("LateUpdate");
			while (s_PendingDestroy.Count > 0)
			{
				Object[] list = s_PendingDestroy.ToArray();
				s_PendingDestroy.Clear();
				foreach (Object obj in list)
					DestroyNow(obj);
			}
			RunLoads();
		}

		public static void RegisterScene(string name, Action builder)
		{
			s_Scenes[name] = builder;
		}

		// Loads the scene now: destroys the roots not kept and runs its builder.
		public static void LoadFirstScene(string name)
		{
			LoadSceneNow(name);
		}

		public static void SetPlatform(RuntimePlatform p) { Application.s_Platform = p; }

		public static void SetScreen(int width, int height)
		{
			Screen.s_Width = width;
			Screen.s_Height = height;
		}

		public static void SetReachability(NetworkReachability r) { Application.s_Reachability = r; }

		// Input state from the next frame on; it stays until changed.
		public static void SetTouches(params Touch[] touches) { Input.s_NextTouches = (Touch[])touches.Clone(); }
		public static void SetMousePosition(Vector3 p) { Input.s_MousePosition = p; }
		public static void SetMouseButton(int button, bool down) { Input.s_NextMouse[button] = down; }

		public static void SetKey(KeyCode key, bool down)
		{
			if (down)
				Input.s_NextKeys.Add(key);
			else
				Input.s_NextKeys.Remove(key);
		}

		public static void SetAxis(string name, float value) { Input.s_Axes[name] = value; }

		public static void Pause(bool paused)
		{
			Broadcast("OnApplicationPause", paused);
		}

		public static void Quit()
		{
			Broadcast("OnApplicationQuit");
		}

		// Sets a field (private or inherited too) as the Inspector would.
		public static void SetField(object target, string fieldName, object value)
		{
			Serialization.SetMember(target, fieldName, value);
		}

		// Destroys every object at once and returns time, input, platform, screen, reachability
		// and PlayerPrefs (reloaded from the current persistentDataPath) to their start state.
		public static void Reset()
		{
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (go.m_Transform.m_Parent == null)
					DestroyNow(go);
			}
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_PendingStart.Clear();
			s_PendingDestroy.Clear();
			s_PendingLoads.Clear();
			s_ActiveScene = "";
			QuitRequested = false;
			Time.Reset();
			Input.Reset();
			Application.s_Platform = RuntimePlatform.LinuxPlayer;
			Application.s_Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Screen.s_Width = 1280;
			Screen.s_Height = 720;
			Resources.s_Cache.Clear();
			PlayerPrefs.Load();
		}

		// ---- lifecycle ----

		// Brings a script's Awake/OnEnable/OnDisable state in line with its object and enabled flag.
		internal static void Refresh(MonoBehaviour b)
		{
			GameObject go = b.m_GameObject;
			bool live = !b.m_Destroyed && !go.m_IsAsset && go.activeInHierarchy;
			if (live && !b.m_Awoken)
			{
				b.m_Awoken = true;
				Send(b, "Awake");
				Refresh(b);
				return;
			}
			bool wanted = live && b.m_Enabled;
			if (wanted && !b.m_EnabledState)
			{
				b.m_EnabledState = true;
				if (!b.m_StartQueued)
				{
					b.m_StartQueued = true;
					s_PendingStart.Add(b);
				}
				Send(b, "OnEnable");
			}
			else if (!wanted && b.m_EnabledState)
			{
				b.m_EnabledState = false;
				Send(b, "OnDisable");
			}
			if (!live)
				StopCoroutines(b);
		}

		internal static void RefreshHierarchy(GameObject root)
		{
			if (root.m_IsAsset)
				return;
			foreach (GameObject go in root.Hierarchy())
			{
				foreach (Component c in go.m_Components.ToArray())
				{
					if (c is MonoBehaviour mb)
						Refresh(mb);
				}
			}
		}

		private static void RunStarts()
		{
			for (int i = 0; i < s_PendingStart.Count;)
			{
				MonoBehaviour b = s_PendingStart[i];
				if (b.m_Destroyed)
				{
					s_PendingStart.RemoveAt(i);
					continue;
				}
				// A script whose object is to be destroyed this frame (a duplicate that destroyed
				// itself in Awake) never starts.
				if (!b.m_EnabledState || DestroyPending(b))
				{
					i++;
					continue;
				}
				s_PendingStart.RemoveAt(i);
				b.m_Started = true;
				if (Send(b, "Start") is IEnumerator routine)
					StartCoroutine(b, routine, null);
			}
		}

		private static bool DestroyPending(MonoBehaviour b)
		{
			if (s_PendingDestroy.Contains(b))
				return true;
			for (Transform t = b.m_GameObject.m_Transform; t != null; t = t.m_Parent)
			{
				if (s_PendingDestroy.Contains(t.m_GameObject))
					return true;
			}
			return false;
		}

		private static void SendToStarted(string message)
		{
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
			{
				if (b.m_Started && b.m_EnabledState && !b.m_Destroyed)
					Send(b, message);
			}
		}

		// To the scripts on active objects.
		private static void Broadcast(string message, params object[] args)
		{
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
			{
				if (b.m_Awoken && !b.m_Destroyed && b.m_GameObject.activeInHierarchy)
					Send(b, message, args);
			}
		}

		// Calls the named message method if the object's class has one; exceptions are logged
		// and the frame goes on, as in Unity.
		internal static object Send(Object target, string message, params object[] args)
		{
			MethodInfo method = FindMethod(target.GetType(), message, args.Length);
			if (method == null)
				return null;
			try
			{
				return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args.Length == 0 ? null : args, null);
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				return null;
			}
		}

		// A method of the class or its bases (private ones too) with that name and parameter count.
		internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
		{
			var key = (type, name, parameterCount);
			if (s_Methods.TryGetValue(key, out MethodInfo found))
				return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length == parameterCount)
					{
						found = m;
						break;
					}
				}
			}
			s_Methods[key] = found;
			return found;
		}

		// ---- coroutines and Invoke ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (owner.m_GameObject.m_IsAsset || !owner.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			s_Coroutines.Add(co);
			Advance(co);
			return co;
		}

		// Runs the routine to its next yield and notes what it waits for.
		private static void Advance(Coroutine co)
		{
			object current;
			try
			{
				if (!co.routine.MoveNext())
				{
					co.done = true;
					return;
				}
				current = co.routine.Current;
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				co.done = true;
				return;
			}
			co.frame = Time.s_FrameCount;
			co.waitUntil = 0;
			co.realtime = false;
			co.waitFor = current as AsyncOperation;
			if (current is WaitForSeconds w)
				co.waitUntil = Time.s_Time + w.m_Seconds;
			else if (current is WaitForSecondsRealtime r)
			{
				co.waitUntil = Time.s_Realtime + r.m_Time;
				co.realtime = true;
			}
		}

		private static bool Ready(Coroutine co)
		{
			if (co.frame >= Time.s_FrameCount)
				return false;
			if (co.waitFor != null)
				return co.waitFor.isDone;
			return (co.realtime ? Time.s_Realtime : Time.s_Time) + 1e-6 >= co.waitUntil;
		}

		private static void RunCoroutines()
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (!co.done && Ready(co))
					Advance(co);
			}
			s_Coroutines.RemoveAll(co => co.done);
		}

		private static void StopCoroutines(MonoBehaviour b)
		{
			foreach (Coroutine co in s_Coroutines)
			{
				if (co.owner == (object)b)
					co.done = true;
			}
		}

		private static void RunInvokes()
		{
			foreach (InvokeTimer timer in s_Invokes.ToArray())
			{
				if (timer.owner.m_Destroyed)
					s_Invokes.Remove(timer);
				else if (timer.frame < Time.s_FrameCount && Time.s_Time + 1e-6 >= timer.at)
				{
					s_Invokes.Remove(timer);
					Send(timer.owner, timer.method);
				}
			}
		}

		// ---- destruction ----

		internal static void QueueDestroy(Object obj)
		{
			if (!s_PendingDestroy.Contains(obj))
				s_PendingDestroy.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed)
				return;
			// The game destroys GameObjects, and (DestroyImmediate) colliders.
			if (obj is GameObject go)
				DestroyGameObject(go);
			else if (obj is Component c)
			{
				c.m_GameObject.m_Components.Remove(c);
				c.m_Destroyed = true;
			}
		}

		private static void DestroyGameObject(GameObject root)
		{
			if (root.m_BeingDestroyed)
				return;
			List<GameObject> all = root.Hierarchy();
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject go in all)
			{
				go.m_BeingDestroyed = true;
				foreach (Component c in go.m_Components)
				{
					if (c is MonoBehaviour mb)
						scripts.Add(mb);
				}
			}
			DestroyBehaviours(scripts);
			Transform parent = root.m_Transform.m_Parent;
			if (parent != null)
				parent.m_Children.Remove(root.m_Transform);
			foreach (GameObject go in all)
			{
				go.m_Destroyed = true;
				foreach (Component c in go.m_Components)
					c.m_Destroyed = true;
			}
			s_Objects.RemoveAll(go => go.m_Destroyed);
		}

		// OnDisable to the enabled ones, then OnDestroy to the awoken ones.
		private static void DestroyBehaviours(List<MonoBehaviour> scripts)
		{
			foreach (MonoBehaviour b in scripts)
			{
				if (b.m_EnabledState)
				{
					b.m_EnabledState = false;
					Send(b, "OnDisable");
				}
			}
			foreach (MonoBehaviour b in scripts)
			{
				if (b.m_Awoken)
					Send(b, "OnDestroy");
				b.m_Destroyed = true;
				StopCoroutines(b);
			}
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
		}

		// ---- scenes ----

		internal static void QueueSceneLoad(string name, AsyncOperation operation)
		{
			s_PendingLoads.Add(new PendingLoad { name = name, operation = operation });
		}

		// A plain load happens now; an async one first climbs to 0.9 over three frames.
		private static void RunLoads()
		{
			foreach (PendingLoad load in s_PendingLoads.ToArray())
			{
				AsyncOperation op = load.operation;
				if (op != null && op.m_Progress < 0.9f)
				{
					op.m_Progress = Math.Min(0.9f, op.m_Progress + 0.3f);
					continue;
				}
				s_PendingLoads.Remove(load);
				LoadSceneNow(load.name);
				if (op != null)
				{
					op.m_Progress = 1f;
					op.m_IsDone = true;
				}
			}
		}

		private static void LoadSceneNow(string name)
		{
			if (!s_Scenes.TryGetValue(name, out Action builder))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_KeepOnLoad)
					DestroyNow(go);
			}
			s_ActiveScene = name;
			builder();
		}
	}
}
