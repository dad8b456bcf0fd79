/*
 * Holds one objective's texts and its main, completed and hidden flags, with no behaviour.
 */
using UnityEngine;

namespace tactical.gamemode.sniper
{
	public class SummaryScreenInfo
	{
		public string objectiveText { get; set; }
		public string failureText { get; set; }
		public bool isMainObjective { get; set; }
		public bool isCompleted { get; set; }
		public bool isHidden { get; set; }
	}
}
