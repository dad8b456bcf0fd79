namespace tactical.menu
{
	/// <summary>
	/// Full-screen message that fades in while the first cloud save sync runs and out when it is
	/// done. One per scene; the static ShowPanel reaches it.
	/// </summary>
	public class CloudSyncPanel : FullscreenPanelFader
	{
		private static CloudSyncPanel instance = null;

		void Awake()
		{
			instance = this;
			Initialize();
		}

		/// <summary>
		/// Fades the panel in (show) or out.
		/// </summary>
		public static void ShowPanel(bool show)
		{
			instance.ShowPanelInternal(show);
		}
	}
}
