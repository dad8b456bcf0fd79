using UnityEngine;

namespace tactical.softboost
{
	/// <summary>
	/// Air-strike soft boost. While it runs no other boost can be activated.
	/// </summary>
	public class AirStrikeBoost : MonoBehaviour
	{
		public static AirStrikeBoost Instance { get; private set; }

		[SerializeField]
		private bool isActive = false;

		/// <summary>
		/// True while the air strike runs.
		/// </summary>
		public bool IsActive
		{
			get { return isActive; }
		}

		void Awake()
		{
			Instance = this;
		}
	}
}
