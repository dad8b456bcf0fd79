/*
 * Tests AccountTimer's offline energy grant, its per-frame countdown and its daily-reward streak.
 * Each test seeds PlayerPrefs keys, then starts a fresh timer component with one engine step, and
 * reads the results back from GamePlayerStats, PlayerPrefs and the timer. The constructor resets
 * AccountTimer's statics so that no test sees another's state. The PlayerPrefs must be written
 * before StartTimer, because every assertion expects them to have been used by the end of that
 * first step.
 */
using System;
using tactical.gamemode;
using tactical.storeandaccount;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class AccountTimerTests : TestHost
	{
		public AccountTimerTests()
		{
			ResetStatics(typeof(AccountTimer));
		}

		private static AccountTimer StartTimer()
		{
			AccountTimer timer = new GameObject("AccountTimer").AddComponent<AccountTimer>();
			// One step lets the new component run its first frame, and the tests assert straight
			// after it.
			EngineHost.Step();
			return timer;
		}

		[Fact]
		public void TimeAwayGrantsEnergyAndKeepsTheRemainder()
		{
			// The expected values fit one hour (3600 s) plus the stored 100 s: two 1800 s
			// intervals grant two energy and leave 100 s counted, so 1700 s remain, less a few
			// seconds of test runtime.
			PlayerPrefs.SetString("oldDateTime", DateTime.Now.AddHours(-1).ToBinary().ToString());
			PlayerPrefs.SetString("oldTimerValue", "100");
			int energy = GamePlayerStats.EnergyCurrency;

			AccountTimer timer = StartTimer();

			Assert.Equal(energy + 2, GamePlayerStats.EnergyCurrency);
			Assert.InRange(timer.GetTimeUntilEnergy(), 1695, 1700);
		}

		[Fact]
		public void TechLevelShortensTheInterval()
		{
			GamePlayerStats.TechEnergyRecovery = 5;
			PlayerPrefs.SetString("oldDateTime", DateTime.Now.AddSeconds(-1400).ToBinary().ToString());
			int energy = GamePlayerStats.EnergyCurrency;

			AccountTimer timer = StartTimer();

			// The interval is computed from the same table entry the timer is expected to use, so
			// 1400 s away grants one energy only if level 5 shortens 1800 s to 1400 s or less.
			float interval = 1800f * (1f - TechModifiers.energyTimeDecrease[5]);
			Assert.Equal(energy + (1400 >= interval ? 1 : 0), GamePlayerStats.EnergyCurrency);
			Assert.True(interval < 1800f);
			Assert.InRange(timer.GetTimeUntilEnergy(), 0, interval);
		}

		[Fact]
		public void LongFrameCountsItsWholeSeconds()
		{
			AccountTimer timer = StartTimer();
			double before = timer.GetTimeUntilEnergy();

			// Moving the private currentDate back 2.5 s makes the next step look like a long
			// frame, and the countdown is expected to fall by 2.5 to 3.5 s rather than by the
			// step's own delta.
			EngineHost.SetField(timer, "currentDate", DateTime.Now.AddSeconds(-2.5));
			EngineHost.Step();

			Assert.InRange(before - timer.GetTimeUntilEnergy(), 2.5, 3.5);
		}

		/// <summary>
		/// With a stored streak of 3, yesterday gives 4 with a reward, today keeps 3 with no
		/// reward, and three days ago gives 8 with a reward.
		/// </summary>
		[Theory]
		[InlineData(-1, 4, true)]
		[InlineData(0, 3, false)]
		[InlineData(-3, 8, true)]
		public void StreakFollowsTheLastRewardDay(int daysAgo, int streak, bool reward)
		{
			PlayerPrefs.SetInt("streakOfDays", 3);
			PlayerPrefs.SetString("oldDateSinceGainedDay", DateTime.Now.AddDays(daysAgo).ToBinary().ToString());

			AccountTimer timer = StartTimer();

			Assert.Equal(streak, PlayerPrefs.GetInt("streakOfDays"));
			Assert.Equal(reward, timer.ShouldPlayerGainDailyReward());
			// Today is the new reference, so tomorrow counts as the next day.
			Assert.Equal(DateTime.Today, DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("oldDateSinceGainedDay"))).Date);
		}

		[Fact]
		public void LaterDayOfAnEarlierYearResetsTheStreakAndRewards()
		{
			DateTime now = DateTime.Now;
			// 31 December of last year has a higher day-of-year than today, and the streak is
			// expected to be 4 only when today is 1 January; any other day gives 8, as in the
			// three-days-ago case.
			DateTime lastYear = new DateTime(now.Year - 1, 12, 31);
			PlayerPrefs.SetInt("streakOfDays", 3);
			PlayerPrefs.SetString("oldDateSinceGainedDay", lastYear.ToBinary().ToString());

			AccountTimer timer = StartTimer();

			bool newYearsDay = now.DayOfYear == 1;
			Assert.Equal(newYearsDay ? 4 : 8, PlayerPrefs.GetInt("streakOfDays"));
			Assert.True(timer.ShouldPlayerGainDailyReward());
		}
	}
}
