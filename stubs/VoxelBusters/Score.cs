// Stand-in for VoxelBusters.NativePlugins.Score (Native Plugins game services): one player's entry on a leaderboard.
namespace VoxelBusters.NativePlugins
{
	public class Score
	{
		public delegate void ReportScoreCompletion(bool _success, string _error);

		public User User { get; private set; }
		public long Value { get; private set; }
		// 1 for the best score on the board.
		public int Rank { get; private set; }

		internal Score(User user, long value, int rank)
		{
			User = user;
			Value = value;
			Rank = rank;
		}
	}
}
