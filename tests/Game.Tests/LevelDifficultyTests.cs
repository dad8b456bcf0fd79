/*
 * Verifies the level-select difficulty text and the start and store buttons. Rifle, rifle level
 * and tech bonus are written to the static player stats. Selecting a level button then shows the
 * resulting damage against that level's enemy health. The colour tag and the active button depend
 * on how health compares with damage, and passing a null level clears the text.
 */
using tactical.gamemode;
using tactical.menu;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	// The level-select difficulty line: the selected rifle's damage at its level against the level's enemy health.
	public class LevelDifficultyTests : TestHost
	{
		private LevelDifficultyDescriptionManager manager;
		private Text text;
		private GameObject startButton, storeButton;

		private void Build(int rifle, int rifleLevel, int tech)
		{
			// Written before the manager is built so that its first frame reads these values.
			GamePlayerStats.WeaponSelectedID = rifle;
			GamePlayerStats.weaponLevels[rifle] = rifleLevel;
			GamePlayerStats.TechBaseDamage = tech;
			GameObject go = new GameObject("LevelDifficulty");
			go.SetActive(false);
			manager = go.AddComponent<LevelDifficultyDescriptionManager>();
			EngineHost.SetField(manager, "descriptionText", text = new GameObject("DifficultyText").AddComponent<Text>());
			EngineHost.SetField(manager, "startButton", startButton = new GameObject("StartButton"));
			EngineHost.SetField(manager, "goToWeaponStoreButton", storeButton = new GameObject("GoToStoreButton"));
			go.SetActive(true);
			Steps(1);
		}

		private void Select(float enemyHealth)
		{
			// The level button carries the enemy health; the level info passed alongside it is a
			// blank instance.
			LevelSelectButton button = new GameObject("LevelButton").AddComponent<LevelSelectButton>();
			EngineHost.SetField(button, "enemyHealth", enemyHealth);
			manager.SetLevelInfoScriptableObject(ScriptableObject.CreateInstance<LevelInfoScriptableObject>(), button);
		}

		[Fact]
		public void SelectingALevelShowsDamageAgainstHealthAndANullLevelClearsIt()
		{
			Build(0, 1, 0);
			Select(100f);
			// Damage equal to health (100/100) gets the first colour tag, and only the start
			// button is active.
			Assert.Equal("Difficulty: <color=#5AFFA0FF>100</Color>/100", text.text);
			Assert.True(startButton.activeSelf);
			Assert.False(storeButton.activeSelf);

			manager.SetLevelInfoScriptableObject(null, null);
			Assert.Equal("", text.text);
		}

		[Theory]
		[InlineData(0, 1, 0, 109.5f, "<color=#f4e842>100</Color>/109.5", true)]
		[InlineData(0, 1, 0, 110f, "<color=#f44441>100</Color>/110", false)]
		[InlineData(1, 4, 0, 195f, "<color=#5AFFA0FF>195</Color>/195", true)]
		[InlineData(1, 4, 2, 214f, "<color=#5AFFA0FF>214</Color>/214", true)]
		[InlineData(0, 3, 2, 145f, "<color=#f4e842>132</Color>/145", true)]
		[InlineData(0, 3, 2, 146f, "<color=#f44441>132</Color>/146", false)]
		public void TheColourFollowsTheTenPercentThreshold(int rifle, int level, int tech, float health, string shown, bool canStart)
		{
			// With damage 100, health 109.5 stays under 110% and keeps the start button with the
			// second colour; 110 reaches 110% and switches to the store button with the third
			// colour. With damage 132, 110% is 145.2, so 145 passes and 146 fails. Rifle 1 at
			// level 4 deals 195, or 214 with tech 2.
			Build(rifle, level, tech);
			Select(health);
			Assert.Equal("Difficulty: " + shown, text.text);
			Assert.Equal(canStart, startButton.activeSelf);
			Assert.Equal(!canStart, storeButton.activeSelf);
		}
	}
}
