// Stand-in for VoxelBusters.NativePlugins.Leaderboard (Native Plugins game services): a board by global id whose scores load best first, on a later frame.
using System;
using System.Collections.Generic;

namespace VoxelBusters.NativePlugins
{
	public enum eLeaderboardUserScope
	{
		GLOBAL
	}

	public class Leaderboard
	{
		public delegate void LoadScoreCompletion(Score[] _scores, Score _localUserScore, string _error);

		private readonly GameServices services;

		public string GlobalIdentifier { get; protected set; }
		public int MaxResults { get; set; }
		public eLeaderboardUserScope UserScope { get; set; }

		internal Leaderboard(GameServices services, string globalIdentifier)
		{
			this.services = services;
			GlobalIdentifier = globalIdentifier;
			MaxResults = 25;
			UserScope = eLeaderboardUserScope.GLOBAL;
		}

		// The best MaxResults scores.
		public void LoadTopScores(LoadScoreCompletion _onCompletion)
		{
			Load(false, _onCompletion);
		}

		// MaxResults scores around the local user's (the top ones when the user has none).
		public void LoadPlayerCenteredScores(LoadScoreCompletion _onCompletion)
		{
			Load(true, _onCompletion);
		}

		private void Load(bool centred, LoadScoreCompletion onCompletion)
		{
			int maxResults = MaxResults;
			NPBinding.Later(() => {
				LocalUser localUser = services.LocalUser;
				if (!localUser.IsAuthenticated)
				{
					onCompletion(null, null, "The local user is not signed in");
					return;
				}
				List<Score> scores = services.ReadScores(GlobalIdentifier);
				Score localScore = scores.Find(s => s.User.Identifier == localUser.Identifier);
				int first = 0;
				if (centred && localScore != null)
				{
					first = Math.Max(0, Math.Min(localScore.Rank - 1 - maxResults / 2, scores.Count - maxResults));
				}
				int count = Math.Min(maxResults, scores.Count - first);
				onCompletion(scores.GetRange(first, count).ToArray(), localScore, null);
			});
		}
	}
}
