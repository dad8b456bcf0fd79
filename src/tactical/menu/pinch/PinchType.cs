using UnityEngine;

namespace tactical.menu.pinch
{
	/// <summary>
	/// Base of the pinch triggers that PinchSystem holds. Each keeps its state as one int, which
	/// PinchSystem saves to and loads from the cloud store under CloudKey.
	/// </summary>
	public abstract class PinchType : MonoBehaviour
	{
		public abstract string CloudKey { get; }

		public abstract int SavedState { get; set; }

		/// <summary>
		/// True for a pinch tied to this mission number or chapter index.
		/// </summary>
		public virtual bool HasIndex(int index)
		{
			return false;
		}
	}
}
