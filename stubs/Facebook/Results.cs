// Stand-in for the Facebook.Unity result and delegate types (Facebook SDK for Unity): the answers handed to callbacks.
namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public interface IResult
	{
		string Error { get; }
	}

	public interface ILoginResult : IResult
	{
	}

	public interface IAppInviteResult : IResult
	{
	}

	public interface IAppLinkResult : IResult
	{
		string Url { get; }
	}

	internal class FacebookResult : ILoginResult, IAppInviteResult
	{
		public string Error { get; private set; }

		internal FacebookResult(string error)
		{
			Error = error;
		}
	}
}
