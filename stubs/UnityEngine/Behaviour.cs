// Stand-in for UnityEngine.Behaviour (Unity engine API): a component that can be enabled and disabled.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		// Changing it on a script sends OnEnable/OnDisable when its object is active.
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				if (this is MonoBehaviour mb)
					EngineHost.Refresh(mb);
			}
		}
	}
}
