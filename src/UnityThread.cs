using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs work handed over from other threads (the score-server socket callbacks) on the main
/// thread, in the Update of one kept-alive object. initUnityThread must be called once from the
/// main thread (NetworkManager does it in Awake) before work is queued.
/// </summary>
public class UnityThread : MonoBehaviour
{
	private static UnityThread instance = null;

	private static readonly List<Action> actionQueue = new List<Action>();
	private readonly List<Action> actionCopy = new List<Action>();

	public static void initUnityThread()
	{
		if (instance != null)
		{
			return;
		}

		GameObject obj = new GameObject();
		obj.name = "UnityThread";
		DontDestroyOnLoad(obj);
		instance = obj.AddComponent<UnityThread>();
	}

	/// <summary>
	/// Queues the action to run in the next Update on the main thread. Safe to call from any
	/// thread.
	/// </summary>
	public static void executeInUpdate(Action action)
	{
		lock (actionQueue)
		{
			actionQueue.Add(action);
		}
	}

	private void Update()
	{
		lock (actionQueue)
		{
			if (actionQueue.Count == 0)
			{
				return;
			}
			actionCopy.AddRange(actionQueue);
			actionQueue.Clear();
		}

		for (int i = 0; i < actionCopy.Count; i++)
		{
			actionCopy[i].Invoke();
		}
		actionCopy.Clear();
	}
}
