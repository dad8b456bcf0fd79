/*
 * Keeps one persistent AccountManager that signs the player in to game services on mobile and then
 * loads the progress scene; on other platforms it marks the player authenticated and loads that
 * scene at once. Sign-in runs as a coroutine that shows SignInPanel, calls SignIn and polls
 * isSigningIn until the authentication callback clears it, retrying until IsAuthenticated is true.
 * ChangeAccount reloads the sign-in scene with a static flag set, so the next AccountManager to
 * wake hands control to the surviving instance, which signs out and runs the sign-in loop again.
 */
namespace tactical.storeandaccount
{
    using System.Collections;

    using DG.Tweening;

    using tactical.gamemode;
    using tactical.menu;

    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.SceneManagement;
	using tactical.persistentstorage;

	public class AccountManager : MonoBehaviour
	{
		public static bool IsAuthenticated { get; private set; }
		private bool isSigningIn = false;
		private bool isSigningOut = false;
		private bool signInFailed = false;

		private static AccountManager instance = null;

		private static bool isChangingAccount = false;
		private bool ignoreSignInMessage;

		void Awake() {
			// A later copy destroys itself, but first restarts the flow on the surviving instance,
			// which persists across scene loads.
			if (instance != null && instance != this)
			{
				if (Application.isMobilePlatform) {
					IsAuthenticated = false;
					if (isChangingAccount) {
						isChangingAccount = false;
						ignoreSignInMessage = true;
						// Coroutines are started by name, so renaming ChangeAccountCoroutine or
						// HandleSignIn breaks these calls without a compile error.
						instance.StartCoroutine("ChangeAccountCoroutine");
					} else {
						ignoreSignInMessage = false;
						instance.StartCoroutine("HandleSignIn");
					}
				} else {
					IsAuthenticated = true;
					instance.LoadProgressScene();
				}
				Destroy(gameObject);
			}
			else
			{
				DontDestroyOnLoad(gameObject);
				instance = this;
				
				IsAuthenticated = false;
				isSigningIn = false;
				isSigningOut = false;
				signInFailed = false;
				isChangingAccount = false;
				ignoreSignInMessage = false;

				if (!Application.isMobilePlatform) {
					IsAuthenticated = true;
					LoadProgressScene();
				} else {
					IsAuthenticated = false;
				}
			}
		}

		private void Start() {
			if (!Application.isMobilePlatform) {
				return;
			}
			StartCoroutine("HandleSignIn");
		}

	    void OnApplicationPause(bool isBeingPaused) {
	    }

        private void LoadProgressScene() {
            SceneManager.LoadScene("ProgressLoadScene");
		}
		
		private IEnumerator HandleSignIn() {
			Debug.Log("LoadSave: AccountManager: HandleSignIn");
			IsAuthenticated = false;

			// An already authenticated local user skips the panel and sign-in and goes straight to
			// the progress scene.
			if (NPBinding.GameServices.LocalUser.IsAuthenticated) {
				Debug.Log("LoadSave: AccountManager: Already signed in as "+NPBinding.GameServices.LocalUser.Name);
				IsAuthenticated = true;
				LoadProgressScene();
				yield break;
			}

			isSigningIn = false;

			bool isSignInRetry = false;

			// Each pass waits, shows the panel for 3 seconds unless ignoreSignInMessage is set,
			// then signs in and waits for the callback; a failure sets isSignInRetry, so later
			// panels get true as the second argument to ShowPanel.
			while (!IsAuthenticated) {
				yield return new WaitForSeconds(0.5f);

				if (!ignoreSignInMessage) {
					if (isSignInRetry) {
						SignInPanel.ShowPanel(true, true);
						yield return new WaitForSeconds(3f);
						SignInPanel.ShowPanel(false, false);
						yield return new WaitForSeconds(0.5f);
					} else {
						SignInPanel.ShowPanel(true, false);
						yield return new WaitForSeconds(3f);
						SignInPanel.ShowPanel(false, false);
						yield return new WaitForSeconds(0.5f);
					}
				}
				// The panel skip applies to one pass only.
				ignoreSignInMessage = false;

				isSigningIn = true;
				SignIn();

				// Polls every 0.25 s; only the Authenticate callback in SignIn clears isSigningIn.
				while (isSigningIn) {
					yield return new WaitForSeconds(0.25f);
				}

				if (!IsAuthenticated) {
					isSignInRetry = true;
					continue;
				} else {
					LoadProgressScene();
					yield break;
				}
			}
		}

		private void SignIn() {
			Debug.Log("LoadSave: AccountManager: Starting sign in");
			NPBinding.GameServices.LocalUser.Authenticate((bool success, string error) => {
				if (success)
				{
					Debug.Log("LoadSave: AccountManager: Sign in successful as "+NPBinding.GameServices.LocalUser.Name);
					IsAuthenticated = true;
				}
				else
				{
					Debug.Log("LoadSave: AccountManager: Sign in failed");
				}
	            // Cleared on success and failure alike, which ends the poll in HandleSignIn.
	            isSigningIn = false;
			});
		}

		private void SignOut(bool startSignIn) {
			Debug.Log("LoadSave: AccountManager: Starting sign out");
            NPBinding.GameServices.LocalUser.SignOut((bool success, string error) => {
                if (success)
                {
					Debug.Log("LoadSave: AccountManager: Sign out successful");
                }
                // Cleared whether or not sign-out succeeded, which ends the poll in
                // ChangeAccountCoroutine.
                isSigningOut = false;
            });
		}

		public static void ChangeAccount() {
			SceneManager.LoadScene("SignInScene");
			// Set after LoadScene, which finishes on a later frame, so an AccountManager waking in
			// that scene reads it and runs ChangeAccountCoroutine on the surviving instance.
			isChangingAccount = true;
		}

		private IEnumerator ChangeAccountCoroutine() {
			IsAuthenticated = false;
			// Waits until a SignOutPanel exists in the newly loaded scene before showing it.
			while (!SignOutPanel.HasInstance) {
				yield return new WaitForSeconds(0.25f);
				Debug.Log("Waiting for panel instance");
			}
			SignOutPanel.ShowPanel(true);
			yield return new WaitForSeconds(2f);
			isSigningOut = true;

			SignOut(false);

			while (isSigningOut) {
				yield return new WaitForSeconds(0.25f);
			}

			SignOutPanel.ShowPanel(false);
			yield return new WaitForSeconds(0.5f);
			// Makes HandleSignIn go straight to SignIn on its first pass.
			ignoreSignInMessage = true;
			StartCoroutine("HandleSignIn");
		}
	}
}
