// Stand-in helper shared by the outside-service stand-ins (plug-in SDKs): the SDK's hidden object, created on first use, kept across scene loads, answering calls on a later frame.
using System;
using System.Collections;
using UnityEngine;

namespace Stubs
{
	public abstract class ServiceObject<T> : MonoBehaviour where T : ServiceObject<T>
	{
		private static T instance;

		internal static T Instance
		{
			get
			{
				if (instance == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(go);
					instance = go.AddComponent<T>();
				}
				return instance;
			}
		}

		// Runs the answer of a service call on the next frame.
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
}
