using DailyMission;
using tactical.gamemode;
using UnityEngine;

/// <summary>
/// Counts daily-mission progress: one counter per DailyMissionTypes in
/// GamePlayerStats.DailyMissionValueList (saved with the player's progress), compared with the
/// DailyMissionScriptableObject values of that type. Holds no state of its own, so it needs no
/// scene object.
/// </summary>
public class DailyMissionPollingStation
{
	public static readonly DailyMissionPollingStation instance = new DailyMissionPollingStation();

	public void IncreaseDailyMissionCounter(DailyMissionTypes type)
	{
		GamePlayerStats.DailyMissionValueList[(int)type]++;
		Debug.Log("Daily mission counter " + type + " is now " + GamePlayerStats.DailyMissionValueList[(int)type]);
	}
}
