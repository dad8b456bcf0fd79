// Stand-in for VoxelBusters.NativePlugins.GameServices (Native Plugins game services): the local user and leaderboards whose scores are kept per board in leaderboards.json in Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
	public class GameServices : MonoBehaviour
	{
		private class Entry
		{
			public string Identifier { get; set; }
			public string Name { get; set; }
			public long Value { get; set; }
		}

		private LocalUser localUser;

		public virtual LocalUser LocalUser
		{
			get
			{
				if (localUser == null)
				{
					localUser = new LocalUser();
				}
				return localUser;
			}
		}

		public virtual Leaderboard CreateLeaderboardWithGlobalID(string _leaderboardGID)
		{
			return new Leaderboard(this, _leaderboardGID);
		}

		// Keeps the local user's best score on the board; answers on a later frame.
		public void ReportScoreWithGlobalID(string _leaderboardGID, long _score, Score.ReportScoreCompletion _onCompletion)
		{
			NPBinding.Later(() => {
				if (!LocalUser.IsAuthenticated)
				{
					_onCompletion(false, "The local user is not signed in");
					return;
				}
				Dictionary<string, List<Entry>> boards = ReadBoards();
				List<Entry> board;
				if (!boards.TryGetValue(_leaderboardGID, out board))
				{
					board = new List<Entry>();
					boards[_leaderboardGID] = board;
				}
				Entry entry = board.Find(e => e.Identifier == LocalUser.Identifier);
				if (entry == null)
				{
					board.Add(new Entry { Identifier = LocalUser.Identifier, Name = LocalUser.Name, Value = _score });
				}
				else if (_score > entry.Value)
				{
					entry.Name = LocalUser.Name;
					entry.Value = _score;
				}
				Directory.CreateDirectory(Application.persistentDataPath);
				// Every board goes into one local JSON file instead of to the platform's game
				// service, which the plugin itself reports to.
				File.WriteAllText(BoardsPath(), JsonSerializer.Serialize(boards));
				_onCompletion(true, null);
			});
		}

		// The board's scores, best first, ranked from 1.
		internal List<Score> ReadScores(string leaderboardGID)
		{
			List<Entry> board;
			if (!ReadBoards().TryGetValue(leaderboardGID, out board))
			{
				return new List<Score>();
			}
			return board.OrderByDescending(e => e.Value)
				.Select((e, i) => new Score(new User(e.Identifier, e.Name), e.Value, i + 1))
				.ToList();
		}

		private static Dictionary<string, List<Entry>> ReadBoards()
		{
			string path = BoardsPath();
			if (!File.Exists(path))
			{
				return new Dictionary<string, List<Entry>>();
			}
			return JsonSerializer.Deserialize<Dictionary<string, List<Entry>>>(File.ReadAllText(path));
		}

		private static string BoardsPath()
		{
			return Path.Combine(Application.persistentDataPath, "leaderboards.json");
		}
	}
}
