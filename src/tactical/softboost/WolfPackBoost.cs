using UnityEngine;

namespace tactical.softboost
{
	/// <summary>
	/// Wolf-pack soft boost. While it runs no other boost can be activated.
	/// </summary>
	public class WolfPackBoost : MonoBehaviour
	{
		public static WolfPackBoost Instance { get; private set; }

		[SerializeField]
		private bool isActive = false;

		/// <summary>
		/// True while the wolf pack runs.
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
