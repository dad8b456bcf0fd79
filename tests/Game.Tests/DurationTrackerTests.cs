/*
 * Tests how DurationTracker keeps start and stop by name, and that its durations run on real time.
 * Statics are reset for each test, frames are stepped with a fixed delta, and the outcomes are
 * read from the log.
 */
using tactical.profiling;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class DurationTrackerTests : TestHost
	{
		public DurationTrackerTests()
		{
			ResetStatics(typeof(DurationTracker));
		}

		[Fact]
		public void TracksAnEventInRealTimeOverSteppedFrames()
		{
			Steps(4, 0.25f);
			Assert.True(DurationTracker.StartTracking("LevelLoad"));
			// With timeScale at 0 game time stands still, so the 2.5 s expected (10 × 0.25) can
			// only come from unscaled time; the four frames before the start add nothing.
			Time.timeScale = 0f;
			Steps(10, 0.25f);

			Assert.True(DurationTracker.StopTracking("LevelLoad", true));
			Assert.Contains("DurationTracker: Event [LevelLoad] finished at time: 2.5", Log.ToString());
			Assert.False(DurationTracker.IsTracking("LevelLoad"));
		}

		[Fact]
		public void RefusesANameAlreadyTrackedOrNotTracked()
		{
			Assert.True(DurationTracker.StartTracking("Sync"));
			Steps(2, 0.5f);
			Assert.False(DurationTracker.StartTracking("Sync"));
			Assert.Contains("DurationTracker: Event [Sync] is already being tracked", Log.ToString());
			Steps(2, 0.5f);
			// Passing false stops without logging, so no finished line may appear.
			Assert.True(DurationTracker.StopTracking("Sync", false));
			Assert.DoesNotContain("finished", Log.ToString());

			Assert.False(DurationTracker.StopTracking("Sync", true));
			Assert.Contains("DurationTracker: Event [Sync] is not being tracked", Log.ToString());
			Assert.True(DurationTracker.StartTracking("Sync"));
			// One 0.5 s frame after restarting must read 0.5, so the earlier run's time is not
			// carried over.
			Steps(1, 0.5f);
			Assert.True(DurationTracker.StopTracking("Sync", true));
			Assert.Contains("Event [Sync] finished at time: 0.5", Log.ToString());
		}
	}
}
