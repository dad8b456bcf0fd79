// Stand-in for VoxelBusters.NativePlugins.LocalUser (Native Plugins game services): the device's player, named by env LOCAL_USER_ID / LOCAL_USER_NAME (default: the OS user name); sign-in and sign-out answer on a later frame.
using System;

namespace VoxelBusters.NativePlugins
{
	public class LocalUser : User
	{
		public delegate void AuthenticationCompletion(bool _success, string _error);
		public delegate void SignOutCompletion(bool _success, string _error);

		private bool failNextAuthentication;

		public bool IsAuthenticated { get; protected set; }

		internal LocalUser() : base(null, null)
		{
			ReadDeviceUser();
		}

		public virtual void Authenticate(AuthenticationCompletion _onCompletion)
		{
			bool success = !failNextAuthentication;
			failNextAuthentication = false;
			NPBinding.Later(() => {
				if (success)
				{
					ReadDeviceUser();
				}
				IsAuthenticated = success;
				if (_onCompletion != null)
				{
					_onCompletion(success, success ? null : "The player could not be signed in");
				}
			});
		}

		public virtual void SignOut(SignOutCompletion _onCompletion)
		{
			NPBinding.Later(() => {
				IsAuthenticated = false;
				if (_onCompletion != null)
				{
					_onCompletion(true, null);
				}
			});
		}

		// Test hook: the next Authenticate answers with failure.
		public static void FailNextAuthentication()
		{
			NPBinding.GameServices.LocalUser.failNextAuthentication = true;
		}

		private void ReadDeviceUser()
		{
			Identifier = FromEnvironment("LOCAL_USER_ID");
			Name = FromEnvironment("LOCAL_USER_NAME");
		}

		private static string FromEnvironment(string variable)
		{
			string value = Environment.GetEnvironmentVariable(variable);
			return string.IsNullOrEmpty(value) ? Environment.UserName : value;
		}
	}
}
