namespace tactical.gamemode.sniper
{
	/// <summary>
	/// Hits per body zone in the mission, for the summary's score breakdown.
	/// </summary>
	[System.Serializable]
	public class BodypartHitCounter
	{
		public int headCounter;
		public int bodyCounter;
		public int legCounter;
		public int armCounter;
	}
}
