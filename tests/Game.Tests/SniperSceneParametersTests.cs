/*
 * Checks that the sniper level's parameters component publishes its Inspector settings as a
 * singleton, sets the player's health, creates a rifle attach point at the main camera and reads
 * the scene's wind. Each component is built inactive, its serialized fields are filled and only
 * then is it activated, so its startup code sees the set values rather than defaults.
 */
using tactical.gamemode.sniper;
using tactical.misc;
using tactical.scene;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SniperSceneParametersTests : TestHost
	{
		private readonly Transform rig;

		// A camera rig at (1, 2, 3) holding the main camera 1.5 units up.
		public SniperSceneParametersTests()
		{
			ResetStatics(typeof(SniperGameMode));
			rig = new GameObject("CameraRig").transform;
			rig.position = new Vector3(1f, 2f, 3f);
			GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
			cam.AddComponent<Camera>();
			cam.transform.SetParent(rig);
			cam.transform.localPosition = new Vector3(0f, 1.5f, 0f);
		}

		private static SniperSceneParameters Build()
		{
			GameObject go = new GameObject("_SniperSceneParameters");
			go.SetActive(false);
			SniperSceneParameters p = go.AddComponent<SniperSceneParameters>();
			EngineHost.SetField(p, "initialClipCount", 6);
			EngineHost.SetField(p, "maxBulletSimulationTime", 5f);
			EngineHost.SetField(p, "initialPlayerHealth", 3f);
			EngineHost.SetField(p, "atNightLevel", true);
			EngineHost.SetField(p, "bulletSpawnCameraOffset", new Vector3(0f, -0.2f, 0.5f));
			go.SetActive(true);
			return p;
		}

		[Fact]
		public void GivesTheLevelsSettingsAndRifleAttachPoint()
		{
			SniperSceneParameters p = Build();
			EngineHost.Step();

			Assert.Same(p, SniperSceneParameters.Instance);
			Assert.Equal(6, p.InitialClipCount);
			// With a clip count of six set, unlimited clips must be off.
			Assert.False(p.UnlimitedClipCount);
			Assert.Equal(5f, p.MaxBulletSimulationTime);
			Assert.True(p.AtNightLevel);
			Assert.Equal(new Vector3(0f, -0.2f, 0.5f), p.BulletSpawnCameraOffset);
			Assert.Equal(3f, SniperGameMode.PlayerHealth);
			Assert.Equal("RifleAttachTransform", p.RifleTransform.name);
			Assert.Same(rig, p.RifleTransform.parent);
			// The attach point sits at the camera's world position: the rig's (1, 2, 3) plus the
			// camera's local (0, 1.5, 0) gives (1, 3.5, 3).
			Assert.Equal(new Vector3(1f, 3.5f, 3f), p.RifleTransform.position);
		}

		[Theory]
		[InlineData(true, 0f, 0f, 2f)]
		[InlineData(false, 0.1f, 0f, 0f)]
		public void WindComesFromTheScenesWindParameters(bool hasWind, float x, float y, float z)
		{
			// With a WindParameters object the level uses its vector (0, 0, 2); without one the
			// expected wind is (0.1, 0, 0).
			if (hasWind)
			{
				GameObject go = new GameObject("Wind");
				go.SetActive(false);
				WindParameters wind = go.AddComponent<WindParameters>();
				EngineHost.SetField(wind, "windVector", new Vector3(0f, 0f, 2f));
				go.SetActive(true);
			}
			SniperSceneParameters p = Build();
			EngineHost.Step();

			// The vectors are compared within a small tolerance, and the actual vector is printed
			// if the check fails.
			Assert.True(Vector3.Distance(new Vector3(x, y, z), p.WindVector) < 1e-4f, p.WindVector.ToString());
		}
	}
}
