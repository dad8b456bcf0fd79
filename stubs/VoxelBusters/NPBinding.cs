// Stand-in for NPBinding (VoxelBusters Native Plugins): the plug-in's hidden object that holds GameServices and CloudServices and answers their calls on a later frame.
using System;
using System.Collections;
using UnityEngine;
using VoxelBusters.NativePlugins;

public class NPBinding : MonoBehaviour
{
	private static NPBinding instance;

	private GameServices gameServices;
	private CloudServices cloudServices;

	public static GameServices GameServices
	{
		get { return Instance.gameServices; }
	}

	public static CloudServices CloudServices
	{
		get { return Instance.cloudServices; }
	}

	// Created on first use and kept across scene loads, as the plug-in's own object is.
	private static NPBinding Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("NPBinding");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<NPBinding>();
				instance.gameServices = go.AddComponent<GameServices>();
				instance.cloudServices = go.AddComponent<CloudServices>();
			}
			return instance;
		}
	}

	// Runs the answer of a native call on the next frame.
	internal static void Later(Action answer)
	{
		Instance.StartCoroutine(Answer(answer));
	}

	private static IEnumerator Answer(Action answer)
	{
		yield return null;
		answer();
	}
}
