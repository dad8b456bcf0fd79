using UnityEngine;

namespace tactical.menu.pinch
{
	/// <summary>
	/// Pinch driven by a counter: the current streak of won or lost missions.
	/// </summary>
	public class PinchTypeNumber : PinchType
	{
		public enum Kind
		{
			WinStreak,
			LoseStreak
		}

		[SerializeField] private Kind kind;

		public Kind PinchKind
		{
			get { return kind; }
		}

		public int NumCurrent { get; set; }

		public override string CloudKey
		{
			get { return "PinchNumber" + kind; }
		}

		public override int SavedState
		{
			get { return NumCurrent; }
			set { NumCurrent = value; }
		}
	}
}
