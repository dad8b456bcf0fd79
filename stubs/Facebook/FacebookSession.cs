// Stand-in for the Facebook SDK's hidden game object (Facebook SDK for Unity): holds the session state and answers calls on a later frame.
using System;
using System.Collections;
using UnityEngine;

namespace Facebook.Unity
{
	internal class FacebookSession : MonoBehaviour
	{
		private static FacebookSession instance;

		internal bool initialized;
		internal bool loggedIn;
		internal enum LoginOutcome { Succeed, Fail, Cancel }

		internal LoginOutcome nextLogin;

		internal static FacebookSession Instance
		{
			get
			{
				if (instance == null)
				{
					GameObject go = new GameObject("FacebookSDK");
					DontDestroyOnLoad(go);
					instance = go.AddComponent<FacebookSession>();
				}
				return instance;
			}
		}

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
