namespace tactical.menu
{
	/// <summary>
	/// Full-screen message of the sign-in scene shown while the game-services account is signed
	/// out during an account change.
	/// </summary>
	public class SignOutPanel : FullscreenPanelFader
	{
		private static SignOutPanel instance = null;

		/// <summary>
		/// True once the panel of the loaded sign-in scene has woken up.
		/// </summary>
		public static bool HasInstance
		{
			get { return instance != null; }
		}

		void Awake()
		{
			instance = this;
			Initialize();
		}

		/// <summary>
		/// Fades the panel in or out. Callers wait for HasInstance first.
		/// </summary>
		public static void ShowPanel(bool show)
		{
			instance.ShowPanelInternal(show);
		}
	}
}
