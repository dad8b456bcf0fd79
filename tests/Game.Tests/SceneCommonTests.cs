/*
 * Checks how SceneCommon switches the children of a level according to its scene type. Build makes
 * a _SceneCommon root whose children are each set the opposite way from what the type wants. It
 * attaches SceneCommon with its private sceneType set while the root is inactive, then activates
 * the root. The tests step a frame and check activeSelf on the named children, along with the wave
 * HUD and corpse cap, boost activators, black screen, hit effects and the restart flag. The
 * constructor resets statics so flags set by one test do not leak into the next.
 */
using System.Collections.Generic;
using tactical.characters;
using tactical.gamemode;
using tactical.gamemode.sniper;
using tactical.objectivesystem;
using tactical.scene;
using UnityEngine;
using Xunit;
using SceneType = tactical.scene.SceneCommon.SceneType;

namespace Game.Tests
{
	public class SceneCommonTests : TestHost
	{
		// The children each scene type needs: the ones it switches on, then the ones it switches off.
		private static readonly Dictionary<SceneType, string[][]> Children = new Dictionary<SceneType, string[][]>
		{
			{ SceneType.SCENE_SNIPER, new[] { new[] { "_SniperHUD", "_BlackScreen", "_PlayerStats", "_SniperGameMode", "_GameHelpers", "_SniperGamePlayer", "_SniperRifleActivator", "_MarkerSystem", "_ObjectiveSystem", "_SoundManager", "_LightmapManager", "_CameraShake", "_CorpseDisposalManager", "SoftBoostActivationSniper" },
				new[] { "WaveCanvas", "_PlayerHitEffectSystem", "SoftBoostActivationMinigun", "SoftBoostActivationGunship" } } },
			{ SceneType.SCENE_MENU, new[] { new[] { "_BlackScreen", "_PlayerStats", "_GameHelpers", "_SniperGamePlayer", "_SoundManager" },
				new[] { "_SniperHUD", "_CameraShake", "_CorpseDisposalManager" } } },
			{ SceneType.SCENE_GUNSHIP, new[] { new[] { "_CanvasGunShip", "_BlackScreen", "_PlayerStats", "_GameHelpers", "_MarkerSystem", "_ObjectiveSystem", "_SoundManager", "_LightmapManager", "_GunshipGameMode", "SoftBoostActivationGunship" },
				new[] { "_SniperHUD", "_SniperGameMode", "_CorpseDisposalManager", "SoftBoostActivationSniper", "SoftBoostActivationMinigun" } } },
			{ SceneType.SCENE_MISSILE, new[] { new[] { "_BlackScreen", "_PlayerStats", "_GameHelpers", "_MarkerSystem", "_ObjectiveSystem", "_SoundManager", "_LightmapManager", "_CameraShake" },
				new[] { "_CorpseDisposalManager" } } },
			{ SceneType.SCENE_CHESTOPENING, new[] { new[] { "_BlackScreen", "_PlayerStats", "_GameHelpers", "_SniperGamePlayer", "_SoundManager" },
				new[] { "_SniperHUD", "Pause Canvas", "_CameraShake", "_CorpseDisposalManager" } } },
		};

		/// <summary>
		/// Transform of the root made by the most recent Build, read by On.
		/// </summary>
		private Transform scene;

		public SceneCommonTests()
		{
			// IsInSummary, GameState, IsMinigunLevel and SceneCommon's own statics are all set by
			// tests, so each test starts from their initial values.
			ResetStatics(typeof(SceneCommon), typeof(SniperGameMode), typeof(GunshipGameMode), typeof(GameHelpers));
		}

		// The level's SceneCommon with its children, each set up the other way round from what the
		// scene type wants, so every one must be switched.
		private GameObject Build(SceneType type, bool waves = false, bool objective = false, bool wake = true)
		{
			// These objects sit outside the root but exist before SceneCommon wakes, so it can
			// find them.
			if (waves)
				new GameObject("EnemyWaves").AddComponent<EnemyWaveController>();
			if (objective)
				new GameObject("Objective").AddComponent<BaseObjective>();
			GameObject root = new GameObject("_SceneCommon");
			// An inactive root keeps the added SceneCommon from waking until sceneType has been
			// set.
			root.SetActive(false);
			scene = root.transform;
			for (int on = 0; on < 2; on++)
			{
				foreach (string name in Children[type][on])
				{
					GameObject child = new GameObject(name);
					child.transform.SetParent(scene);
					// Children in the switch-on list start inactive and those in the switch-off
					// list start active.
					child.SetActive(on == 1);
					// Only the corpse manager gets its component, because the wave test reads its
					// maxCorpseCount.
					if (name == "_CorpseDisposalManager")
						child.AddComponent<CorpseDisposalManager>();
				}
			}
			EngineHost.SetField(root.AddComponent<SceneCommon>(), "sceneType", type);
			// Passing wake as false lets a test change a child before SceneCommon wakes.
			root.SetActive(wake);
			return root;
		}

		/// <summary>
		/// Uses activeSelf, so the child's own flag is read regardless of its parent's state.
		/// </summary>
		private bool On(string child) { return scene.Find(child).gameObject.activeSelf; }

		[Theory]
		[InlineData(SceneType.SCENE_SNIPER)]
		[InlineData(SceneType.SCENE_MENU)]
		[InlineData(SceneType.SCENE_GUNSHIP)]
		[InlineData(SceneType.SCENE_MISSILE)]
		[InlineData(SceneType.SCENE_CHESTOPENING)]
		public void SceneTypeSwitchesItsChildren(SceneType type)
		{
			// Starts active outside the root; only the gunship type is expected to switch it off.
			GameObject parameters = new GameObject("_SniperSceneParameters");
			Build(type);
			EngineHost.Step();

			foreach (string name in Children[type][0])
				Assert.True(On(name), name);
			foreach (string name in Children[type][1])
				Assert.False(On(name), name);
			Assert.Equal(type != SceneType.SCENE_GUNSHIP, parameters.activeSelf);
			Assert.Same(scene.GetComponent<SceneCommon>(), SceneCommon.Instance);
		}

		/// <summary>
		/// Wave HUD on and a corpse cap of 3 only with waves and no objective; every other case
		/// expects HUD off and a cap of 10.
		/// </summary>
		[Theory]
		[InlineData(true, false, true)]
		[InlineData(true, true, false)]
		[InlineData(false, false, false)]
		public void WaveHudOnlyForWaveLevelsWithoutObjective(bool waves, bool objective, bool waveHud)
		{
			Build(SceneType.SCENE_SNIPER, waves, objective);
			EngineHost.Step();

			Assert.Equal(waveHud, On("WaveCanvas"));
			Assert.Equal(waveHud ? 3 : 10, scene.Find("_CorpseDisposalManager").GetComponent<CorpseDisposalManager>().maxCorpseCount);
		}

		[Theory]
		[InlineData(false, "SoftBoostActivationSniper")]
		[InlineData(true, "SoftBoostActivationMinigun")]
		public void BoostActivatorFollowsTheLevelsWeapon(bool minigun, string active)
		{
			Build(SceneType.SCENE_SNIPER);
			// Set by the level after SceneCommon woke up; read a moment after start.
			GameHelpers.IsMinigunLevel = minigun;
			EngineHost.Step();

			// Exactly one of the three activators ends up on, the one matching the weapon.
			foreach (string name in new[] { "SoftBoostActivationSniper", "SoftBoostActivationMinigun", "SoftBoostActivationGunship" })
				Assert.Equal(name == active, On(name));
		}

		[Theory]
		[InlineData(SceneType.SCENE_SNIPER)]
		[InlineData(SceneType.SCENE_GUNSHIP)]
		public void NoBlackScreenWhenComingBackFromSummary(SceneType type)
		{
			SniperGameMode.IsInSummary = type == SceneType.SCENE_SNIPER;
			GunshipGameMode.IsInSummary = type == SceneType.SCENE_GUNSHIP;
			GameObject root = Build(type, wake: false);
			scene.Find("_BlackScreen").gameObject.SetActive(true);
			root.SetActive(true);
			// No frame is stepped, so the black screen is already off by the time activation
			// returns.
			Assert.False(On("_BlackScreen"));
		}

		[Fact]
		public void HitEffectsStayOnOnceWon()
		{
			// The hit effect system is normally switched off for sniper scenes, but in the won
			// state it stays on through several frames.
			SniperGameMode.GameState = SniperGameMode.GameStates.WON;
			Build(SceneType.SCENE_SNIPER);
			Steps(3);
			Assert.True(On("_PlayerHitEffectSystem"));
		}

		[Fact]
		public void EachSniperLoadFlipsRestart()
		{
			EngineHost.RegisterScene("01Outpost", () => Build(SceneType.SCENE_SNIPER));
			EngineHost.LoadFirstScene("01Outpost");
			// With statics reset, the first load sets restart to true and the next load sets it
			// back to false.
			Assert.True(SceneCommon.restart);
			EngineHost.LoadFirstScene("01Outpost");
			Assert.False(SceneCommon.restart);
		}
	}
}
