namespace DailyMission
{
	/// <summary>
	/// Kind of daily mission; DailyMissionPollingStation counts progress per type.
	/// </summary>
	public enum DailyMissionTypes
	{
		MissionsPlayed,
		MiniGunPlayed,
		GunShipPlayed,
	}
}
