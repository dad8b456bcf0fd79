/*
 * Shows the configured leaderboard each time this object is enabled. Setting postScore posts
 * scoreToPost once, because Update clears the flag before posting.
 */
using UnityEngine;

namespace tactical.menu
{
	public class LeaderBoardPanelHandler : MonoBehaviour
	{
		[SerializeField]
		private LeaderBoardHandler.LeaderboardType targetLeaderboard;

		[SerializeField]
		private bool postScore;

		[SerializeField]
		private long scoreToPost;
		
		private void OnEnable()
		{
			LeaderBoardHandler.ShowLeaderboard(targetLeaderboard);
		}

		private void OnDisable()
		{

		}

		void Update()
		{
			if(postScore)
			{
				postScore = false;
				LeaderBoardHandler.PostScore(scoreToPost);
			}
		}
	}
}
