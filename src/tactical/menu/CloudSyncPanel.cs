using UnityEngine;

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

		void OnDestroy()
		{
			if (instance == this)
			{
				instance = null;
			}
		}

		/// <summary>
		/// Fades the panel in (show) or out. Without a panel in the scene the sync runs unseen.
		/// </summary>
		public static void ShowPanel(bool show)
		{
			if (instance == null)
			{
				Debug.Log("CloudSyncPanel: No panel in scene");
				return;
			}

			instance.ShowPanelInternal(show);
		}
	}
}
