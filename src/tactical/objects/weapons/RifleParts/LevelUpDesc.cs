namespace tactical.objects.weapons.RifleParts
{
	/// <summary>
	/// Stat increases of a rifle asset for one level (the store reads the numbers from the
	/// weapon stats file).
	/// </summary>
	[System.Serializable]
	public class LevelUpDesc
	{
	}
}
