/// <summary>
/// Which upgrade of the tech tree a TechScriptableObject describes; one per GamePlayerStats.Tech*
/// level.
/// </summary>
public enum TechType
{
	BaseDamage,
	ClipIncrease,
	ReloadTime,
	ZoomIncrease,
	XpMultiplier,
	EnergyRecovery,
}
