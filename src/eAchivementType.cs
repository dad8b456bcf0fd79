/// <summary>
/// Achievement categories. GamePlayerStats.AchivementValueList holds one counter per type, at the
/// type's index; AchivementPollingStation raises them.
/// </summary>
public enum eAchivementType
{
	MiniGunMissionPlayed,
	GunMissonPlayed,
	WaveMissionPlayed,
	ChapterFinished,
	FinishInLessThen15Seconds,
	ScannerUsed,
	EnemiesKilled,
	WeapondsMaxUpgraded,
	// Index 8: the rifle store reads this counter after counting a gun.
	GunCollected,
}
