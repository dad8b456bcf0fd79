namespace tactical.gamelog {
	/// <summary>
	/// Logging configuration: GameLogType selects the header format LogFile writes.
	/// </summary>
	public static class GameLog {
		public enum GameLogTypes {
			// One-line headers.
			Logfile,
			// Headers framed by lines of dashes.
			LogfileDetailed
		}

		public static GameLogTypes GameLogType = GameLogTypes.Logfile;
	}
}
