using UnityEngine;

namespace tactical.menu.pinch
{
	/// <summary>
	/// Pinch set off when the chapter with index chapterIndex is cleared for the first time.
	/// </summary>
	public class PinchTypeChapterClear : PinchType
	{
		[SerializeField] private int chapterIndex;

		public bool Cleared { get; set; }

		public override string CloudKey
		{
			get { return "PinchChapterClear" + chapterIndex; }
		}

		public override int SavedState
		{
			get { return Cleared ? 1 : 0; }
			set { Cleared = value != 0; }
		}

		public override bool HasIndex(int index)
		{
			return index == chapterIndex;
		}
	}
}
