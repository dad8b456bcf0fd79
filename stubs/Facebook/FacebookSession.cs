// Stand-in for the Facebook SDK's hidden game object (Facebook SDK for Unity): holds the session state and answers calls on a later frame.
namespace Facebook.Unity
{
	internal class FacebookSession : Stubs.ServiceObject<FacebookSession>
	{
		internal bool initialized;
		internal bool loggedIn;
		internal enum LoginOutcome { Succeed, Fail, Cancel }

		internal LoginOutcome nextLogin;
	}
}
