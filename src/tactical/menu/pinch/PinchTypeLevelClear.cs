using UnityEngine;

namespace tactical.menu.pinch
{
	/// <summary>
	/// Pinch set off when the mission with number missionIndex is cleared for the first time.
	/// </summary>
	public class PinchTypeLevelClear : PinchType
	{
		[SerializeField] private int missionIndex;

		public bool Cleared { get; set; }

		public override string CloudKey
		{
			get { return "PinchLevelClear" + missionIndex; }
		}

		public override int SavedState
		{
			get { return Cleared ? 1 : 0; }
			set { Cleared = value != 0; }
		}

		public override bool HasIndex(int index)
		{
			return index == missionIndex;
		}
	}
}
