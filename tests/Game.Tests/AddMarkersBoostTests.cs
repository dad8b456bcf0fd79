/*
 * Tests AddMarkersBoost as it sits in a sniper scene. The constructor builds the AirStrike and
 * WolfPack boosts and an inactive SoftBoostActivationSniper with its count text. It parents the
 * add-markers boost under that object, sets a stock of two, and only then activates it, so the
 * single step sees the whole tree. The tests check that activating spends a marker and list the
 * cases where activation is refused.
 */
using tactical.gamemode;
using tactical.gamemode.sniper;
using tactical.markersystem;
using tactical.softboost;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class AddMarkersBoostTests : TestHost
	{
		private readonly AddMarkersBoost boost;
		private readonly Text countText;

		// A sniper scene's boosts: the activator with its count text and the add-markers boost below it.
		public AddMarkersBoostTests()
		{
			// Clears these statics so that AutoEnable and AddMarkersUsed start unset in every
			// test.
			ResetStatics(typeof(MarkerSystem), typeof(SniperGamePlayer));
			new GameObject("AirStrike").AddComponent<AirStrikeBoost>();
			new GameObject("WolfPack").AddComponent<WolfPackBoost>();
			GameObject activator = new GameObject("SoftBoostActivationSniper");
			// Kept inactive while the private addMarkersCountText field and the child are set up,
			// so nothing on it runs before they exist.
			activator.SetActive(false);
			countText = new GameObject("Count").AddComponent<Text>();
			EngineHost.SetField(activator.AddComponent<SoftBoostActivation>(), "addMarkersCountText", countText);
			GameObject child = new GameObject("AddMarkers");
			child.transform.SetParent(activator.transform);
			boost = child.AddComponent<AddMarkersBoost>();
			GamePlayerStats.AddMarkersCount = 2;
			activator.SetActive(true);
			Steps(1);
		}

		[Fact]
		public void ActivateSpendsOneAndTurnsOnAutomaticMarkers()
		{
			Assert.Equal("2", countText.text);
			Assert.True(boost.CanActivate());
			boost.Activate();
			Assert.Equal(1, GamePlayerStats.AddMarkersCount);
			Assert.True(MarkerSystem.AutoEnable);
			Assert.Equal(1, SniperGamePlayer.AddMarkersUsed);
			Assert.Equal(1, GamePlayerStats.AchivementValueList[(int)eAchivementType.ScannerUsed]);
			Assert.Equal("1", countText.text);
		}

		// Refused once used, with none left, or while another boost runs.
		[Theory]
		[InlineData(true, 2, null)]
		[InlineData(false, 0, null)]
		[InlineData(false, 2, "AirStrike")]
		[InlineData(false, 2, "WolfPack")]
		public void CanActivateRefuses(bool usedBefore, int count, string activeBoost)
		{
			GamePlayerStats.AddMarkersCount = count;
			// Activating once first spends one of the two, so the stock alone would still allow a
			// second try.
			if (usedBefore)
				boost.Activate();
			if (activeBoost != null)
				EngineHost.SetField(GameObject.Find(activeBoost).GetComponent<MonoBehaviour>(), "isActive", true);
			Assert.False(boost.CanActivate());
		}
	}
}
