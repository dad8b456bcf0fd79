/*
 * Drives a sign-in/sign-out button through the Facebook SDK. Start initializes the SDK if needed
 * and labels the child Text from the login state. SignInAndOut routes a click to logout or login,
 * and the login callback updates the label only on success. On resume outside the editor it logs
 * an app activation, initializing the SDK first if required.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine.UI;

namespace tactical.socialmedia
{
    public class FacebookManager : MonoBehaviour
    {
        private Text signInAndOutText;

        void Start()
        {
            // First Text found on this object or its children; every label update checks for null,
            // so the script still runs without one.
            signInAndOutText = gameObject.GetComponentInChildren<Text>();

            if (!FB.IsInitialized) {
                // Initialize the Facebook SDK
                FB.Init(() => { FB.ActivateApp();; }, null, null);
            }
            if (signInAndOutText != null)
            {
                if (FB.IsLoggedIn == true)
                {
                    signInAndOutText.text = "SIGN OUT:";
                }
                else
                {
                    signInAndOutText.text = "SIGN IN:";
                }
            }
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            // Pause events in the editor are ignored, so activation is only sent outside the
            // editor.
            if (Application.isEditor == true)
            {
                return;
            }
            // A pauseStatus of false means the app is resuming.
            if (!pauseStatus) {
                // Check if FB is initialized
                if (FB.IsInitialized) {
                    // Signal an app activation App Event
                    FB.ActivateApp();
                } else {
                    //Handle FB.Init
                    FB.Init( () => {
                        FB.ActivateApp();
                    });
                }
            }
        }

        public void SignInAndOut()
        {
            if (FB.IsLoggedIn)
            {
                OnSignOutClick();
            }
            else
            {
                OnLoginClick();
            }
        }

        public void OnSignOutClick()
        {
            if (FB.IsLoggedIn)
            {
                // The label switches to SIGN IN only when there was a session to log out.
                FB.LogOut();
                if (signInAndOutText != null)
                {
                    signInAndOutText.text = "SIGN IN:";
                }
            }

        }

        public void OnLoginClick()
        {
            bool isLoggedIn = FB.IsLoggedIn;
            List<string> permissions = new List<string>();
            permissions.Add("email");
            permissions.Add("public_profile");

            if (!isLoggedIn)
            {
                Debug.Log("OnLoginClick");
                FB.LogInWithReadPermissions(permissions, OnLoginComplete);
            }
        }

        void OnLoginComplete(ILoginResult result) {
            // Treats an SDK error or a still logged-out state as failure, logs it and leaves the
            // label unchanged.
            if (result.Error != null || !FB.IsLoggedIn)
            {
                if (result.Error != null)
                {
                    Debug.Log(result.Error);
                }
                else
                {
                    Debug.Log("Login failed");
                }
                return;
            }

            if (signInAndOutText != null)
            {
                signInAndOutText.text = "SIGN OUT:";
            }

            Debug.Log("Login succeeded");
        }
    }
}
