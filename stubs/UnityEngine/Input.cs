// Stand-in for UnityEngine.Input, Touch, TouchPhase and KeyCode (Unity engine API): input state that the host sets through EngineHost.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Input
	{
		// Set by the host; taken over at the start of each frame.
		internal static Touch[] s_NextTouches = new Touch[0];
		internal static readonly bool[] s_NextMouse = new bool[7];
		internal static readonly HashSet<KeyCode> s_NextKeys = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
		internal static Vector3 s_MousePosition;

		private static Touch[] s_Touches = new Touch[0];
		private static readonly bool[] s_Mouse = new bool[7];
		private static readonly bool[] s_MouseDown = new bool[7];
		private static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();

		public static int touchCount { get { return s_Touches.Length; } }

		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }

		public static Touch GetTouch(int index)
		{
			return s_Touches[index];
		}

		public static Vector3 mousePosition { get { return s_MousePosition; } }

		public static bool GetMouseButton(int button)
		{
			return s_Mouse[button];
		}

		// True in the frame the button went down.
		public static bool GetMouseButtonDown(int button)
		{
			return s_MouseDown[button];
		}

		// True in the frame the key went down.
		public static bool GetKeyDown(KeyCode key)
		{
			return s_KeysDown.Contains(key);
		}

		// 0 for an axis the host has not set.
		public static float GetAxis(string axisName)
		{
			float value;
			return s_Axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		internal static void BeginFrame()
		{
			s_Touches = s_NextTouches;
			for (int i = 0; i < s_Mouse.Length; i++)
			{
				s_MouseDown[i] = s_NextMouse[i] && !s_Mouse[i];
				s_Mouse[i] = s_NextMouse[i];
			}
			s_KeysDown.Clear();
			foreach (KeyCode key in s_NextKeys)
			{
				if (!s_Keys.Contains(key))
					s_KeysDown.Add(key);
			}
			s_Keys.Clear();
			s_Keys.UnionWith(s_NextKeys);
		}

		internal static void Reset()
		{
			s_NextTouches = new Touch[0];
			s_Touches = new Touch[0];
			System.Array.Clear(s_NextMouse);
			System.Array.Clear(s_Mouse);
			System.Array.Clear(s_MouseDown);
			s_NextKeys.Clear();
			s_Keys.Clear();
			s_KeysDown.Clear();
			s_Axes.Clear();
			s_MousePosition = Vector3.zero;
		}
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public enum KeyCode
	{
		A = 97,
		D = 100
	}
}
