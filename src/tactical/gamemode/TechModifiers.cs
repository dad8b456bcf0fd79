namespace tactical.gamemode
{
	/// <summary>
	/// Bonus tables of the tech tree, one entry per tech level (0 = not researched, up to 5),
	/// indexed by the matching GamePlayerStats.Tech* level.
	/// </summary>
	public static class TechModifiers
	{
		/// <summary>
		/// Fraction taken off the energy regeneration interval (0.25: 1800 s becomes 1350 s).
		/// </summary>
		public static float[] energyTimeDecrease = { 0f, 0.05f, 0.1f, 0.15f, 0.2f, 0.25f };

		/// <summary>
		/// Fraction added to the weapon damage.
		/// </summary>
		public static float[] baseDamageIncrease = { 0f, 0.05f, 0.1f, 0.15f, 0.2f, 0.25f };

		/// <summary>
		/// Bullets added to the clip.
		/// </summary>
		public static float[] clipIncrease = { 0f, 1f, 2f, 3f, 4f, 5f };

		/// <summary>
		/// Fraction taken off the reload time.
		/// </summary>
		public static float[] reloadTimeDecrease = { 0f, 0.05f, 0.1f, 0.15f, 0.2f, 0.25f };

		/// <summary>
		/// Fraction of the experience reward added on top (0.5: 23 XP gives 23 + 11).
		/// </summary>
		public static float[] xpMultiplier = { 0f, 0.1f, 0.2f, 0.3f, 0.4f, 0.5f };

		/// <summary>
		/// Zoom added to the scope.
		/// </summary>
		public static float[] zoomIncrease = { 0f, 0.5f, 1f, 1.5f, 2f, 2.5f };
	}
}
