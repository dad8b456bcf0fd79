// Stand-in for Facebook.Unity.FB (Facebook SDK for Unity): a plain sign-in service; init, login and app invites succeed on a later frame unless a test's own call makes the next login fail or be cancelled.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public static class FB
	{
		public static bool IsInitialized
		{
			get { return FacebookSession.Instance.initialized; }
		}

		public static bool IsLoggedIn
		{
			get { return FacebookSession.Instance.loggedIn; }
		}

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			FacebookSession.Later(() => {
				FacebookSession.Instance.initialized = true;
				if (onInitComplete != null)
				{
					onInitComplete();
				}
			});
		}

		public static void ActivateApp()
		{
			Debug.Log("Facebook: app activated");
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			FacebookSession session = FacebookSession.Instance;
			FacebookSession.LoginOutcome outcome = session.nextLogin;
			session.nextLogin = FacebookSession.LoginOutcome.Succeed;
			FacebookSession.Later(() => {
				string error = null;
				if (outcome == FacebookSession.LoginOutcome.Fail)
				{
					error = "Facebook login failed";
				}
				else if (outcome == FacebookSession.LoginOutcome.Succeed)
				{
					session.loggedIn = true;
				}
				if (callback != null)
				{
					callback(new FacebookResult(error));
				}
			});
		}

		public static void LogOut()
		{
			FacebookSession.Instance.loggedIn = false;
		}

		// Test hook: the next login answers with an error.
		public static void FailNextLogin()
		{
			FacebookSession.Instance.nextLogin = FacebookSession.LoginOutcome.Fail;
		}

		// Test hook: the next login is cancelled by the player (no error, not logged in).
		public static void CancelNextLogin()
		{
			FacebookSession.Instance.nextLogin = FacebookSession.LoginOutcome.Cancel;
		}

		public static class Mobile
		{
			public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
			{
				FacebookSession.Later(() => {
					if (callback != null)
					{
						callback(new FacebookResult(null));
					}
				});
			}
		}
	}
}
