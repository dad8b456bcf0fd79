/*
 * Drives FacebookManager's sign-in button, InviteFriends and the ToggleFacebook panels against the
 * FB class used here, with the platform set to Android. The constructor builds the button with a
 * child label, an invite object, and two toggles, one shown when online and one when offline.
 * Shows checks the label text and which toggle's child is active. FB.FailNextLogin and
 * FB.CancelNextLogin set the login outcome before the click.
 */
using Facebook.Unity;
using tactical.socialmedia;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class FacebookTests : TestHost
	{
		private readonly FacebookManager manager;
		private readonly Text label;
		private readonly InviteFriends invite;
		private readonly GameObject online, offline;

		// The social panel: the sign-in button with its label, the invite button, and two toggles (shown online / offline).
		public FacebookTests()
		{
			// The platform is set first, before the components below run their first frame.
			EngineHost.SetPlatform(RuntimePlatform.Android);
			GameObject button = new GameObject("FacebookButton");
			manager = button.AddComponent<FacebookManager>();
			label = new GameObject("Label").AddComponent<Text>();
			label.transform.SetParent(button.transform);
			invite = new GameObject("Invite").AddComponent<InviteFriends>();
			online = Toggle("Online", true);
			offline = Toggle("Offline", false);
			Steps(2);
		}

		private static GameObject Toggle(string name, bool renderWhenOnline)
		{
			GameObject go = new GameObject(name);
			// The toggle object stays inactive while its private renderWhenOnline field is set, so
			// the component starts with the intended value.
			go.SetActive(false);
			EngineHost.SetField(go.AddComponent<ToggleFacebook>(), "renderWhenOnline", renderWhenOnline);
			go.SetActive(true);
			GameObject child = new GameObject(name + "Child");
			child.transform.SetParent(go.transform);
			// Returns the child rather than the toggle object, because the tests read the child's
			// activeSelf.
			return child;
		}

		private void Shows(string text, bool loggedIn)
		{
			Assert.Equal(text, label.text);
			Assert.Equal(loggedIn, online.activeSelf);
			Assert.Equal(!loggedIn, offline.activeSelf);
		}

		[Fact]
		public void ButtonSignsInAndOutAndTogglesFollow()
		{
			Shows("SIGN IN:", false);
			invite.ShowInviteFriends();
			Steps(2);
			// Before sign-in the invite is expected to do nothing, so no app-invite line may be
			// logged.
			Assert.DoesNotContain("app invite", Log.ToString());

			manager.SignInAndOut();
			Steps(2);
			Shows("SIGN OUT:", true);
			Assert.Contains("Login succeeded", Log.ToString());
			invite.ShowInviteFriends();
			Steps(2);
			Assert.Contains("Succeeded to start app invite", Log.ToString());

			manager.SignInAndOut();
			// Signing out is expected to show after one step, while signing in was given two.
			Steps(1);
			Shows("SIGN IN:", false);
		}

		[Theory]
		[InlineData(true, "Facebook login failed")]
		[InlineData(false, "Login failed")]
		public void FailedOrCancelledLoginLeavesTheLabel(bool fail, string message)
		{
			if (fail)
				FB.FailNextLogin();
			else
				FB.CancelNextLogin();
			manager.SignInAndOut();
			Steps(2);
			Assert.Contains(message, Log.ToString());
			Shows("SIGN IN:", false);
		}

		[Fact]
		public void ResumeActivatesTheAppAgain()
		{
			EngineHost.Pause(true);
			EngineHost.Pause(false);
			// Splitting on the message gives one more piece than there are matches, hence the
			// minus 1; two activations are expected in all, counting any from setup.
			Assert.Equal(2, Log.ToString().Split("Facebook: app activated").Length - 1);
		}
	}
}
