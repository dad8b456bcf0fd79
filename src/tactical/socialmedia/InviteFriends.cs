/*
 * Sends a Facebook mobile app invite that points at the stored app link when the player is logged
 * in, and logs the outcome through HandleAppInvite.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;

namespace tactical.socialmedia
{
    public class InviteFriends : MonoBehaviour {

        private string appLink = "https://applink.example/APP_LINK_ID";
        // Use this for initialization
        void Start () {
            StartCoroutine(LateStart(0.03f));

        }

        IEnumerator LateStart(float waitTime)
        {
            yield return null;
        }

        public void ShowInviteFriends()
        {
            // Does nothing when the player is logged out; no login prompt is shown here.
            if (FB.IsLoggedIn) {

                FB.Mobile.AppInvite(
                    new System.Uri(appLink),null,HandleAppInvite
                );
            }

        }

        /// <summary>
        /// On success, replaces appLink with the returned URL so later invites use it; on error,
        /// the previous value stays.
        /// </summary>
        void HandleGetAppLink(IAppLinkResult result)
        {
            if (result.Error != null)
            {
                Debug.Log(result.Error);
            }
            else
            {
                appLink = result.Url;
                Debug.Log("App link: " + appLink);
            }
        }

        void HandleAppInvite(IAppInviteResult result)
        {
            if (result.Error != null)
            {
                Debug.Log(result.Error);
            }
            else
            {
                Debug.Log("Succeeded to start app invite");
            }
        }
    }
}
