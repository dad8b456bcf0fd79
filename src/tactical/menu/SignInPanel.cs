using UnityEngine;

namespace tactical.menu
{
	/// <summary>
	/// Full-screen prompt of the sign-in scene asking the player to sign in to game services. The
	/// first attempt shows signInMessage, a later attempt after a failure shows retryMessage.
	/// </summary>
	public class SignInPanel : FullscreenPanelFader
	{
		[SerializeField] private GameObject signInMessage = null;
		[SerializeField] private GameObject retryMessage = null;

		private static SignInPanel instance = null;

		void Awake()
		{
			instance = this;
			Initialize();
		}

		/// <summary>
		/// Fades the panel in or out. The message is only chosen when showing, so a panel fading
		/// out keeps the text it was shown with.
		/// </summary>
		public static void ShowPanel(bool show, bool isRetry)
		{
			if (show)
			{
				instance.signInMessage.SetActive(!isRetry);
				instance.retryMessage.SetActive(isRetry);
			}

			instance.ShowPanelInternal(show);
		}
	}
}
