using tactical.gamemode;
using UnityEngine;

/// <summary>
/// Counts achievement progress: one counter per eAchivementType in
/// GamePlayerStats.AchivementValueList (saved with the player's progress), compared with the
/// ValueAchivement targets of that type. Holds no state of its own, so it needs no scene object.
/// </summary>
public class AchivementPollingStation
{
	public static readonly AchivementPollingStation instance = new AchivementPollingStation();

	public void IncreaseAchivemenCounter(eAchivementType type)
	{
		GamePlayerStats.AchivementValueList[(int)type]++;
		Debug.Log("Achivement counter " + type + " is now " + GamePlayerStats.AchivementValueList[(int)type]);
	}
}
