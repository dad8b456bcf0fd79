/*
 * Tests components that end or keep an object's life. ParticleDestroy removes its object once the
 * particles stop. KillMe destroys its object after a one-second life, or deactivates it under a
 * pool if one is set. KillMeOutOfSight also waits until the object is out of the main camera's
 * view. A KeepAlive object survives a later scene load.
 */
using tactical.misc;
using tactical.utility;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LifetimeTests : TestHost
	{
		[Fact]
		public void ParticleDestroyRemovesItsObjectWhenTheParticlesAreDone()
		{
			GameObject go = new GameObject("Explosion");
			ParticleSystem particles = go.AddComponent<ParticleSystem>();
			go.AddComponent<ParticleDestroy>();
			// Ten frames of playing particles leave the object in place; after Stop, one frame
			// removes it. Unity's == reports a destroyed object as null.
			Steps(10);
			Assert.True(go != null);
			particles.Stop();
			EngineHost.Step();
			Assert.True(go == null);
		}

		// Life time 1 s in quarter-second frames.
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void KillMeAfterItsLifeTimeOrBackToItsPool(bool pooled)
		{
			GameObjectPool pool = new GameObject("Pool").AddComponent<GameObjectPool>();
			GameObject shell = new GameObject("Shell");
			KillMe kill = shell.AddComponent<KillMe>();
			if (pooled)
				kill.myPool = pool;
			// Three quarter-second frames reach 0.75 s, under the 1 s life. The fourth frame
			// reaches 1 s: the unpooled shell is destroyed, and the pooled one is deactivated and
			// moved under the pool.
			Steps(3, 0.25f);
			Assert.True(shell != null && shell.activeSelf);
			EngineHost.Step(0.25f);
			Assert.Equal(pooled, shell != null);
			if (pooled)
			{
				Assert.False(shell.activeSelf);
				Assert.Same(pool.transform, shell.transform.parent);
			}
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void KillMeOutOfSightWaitsForItsLifeTimeAndLeavingTheView(bool onlyDeactivate)
		{
			GameObject cam = new GameObject("Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			// One shell is in front of the camera and one behind it. Both use the same 1 s life,
			// so only view decides between them.
			GameObject seen = Shell(new Vector3(0, 0, 10), onlyDeactivate);
			GameObject behind = Shell(new Vector3(0, 0, -10), onlyDeactivate);
			Steps(3, 0.25f);
			Assert.True(Alive(seen) && Alive(behind));
			EngineHost.Step(0.25f);
			Assert.True(Alive(seen));
			Assert.False(Alive(behind));
			Assert.Equal(onlyDeactivate, behind != null);
			// At x 30 and depth 10 the shell is outside the view. Its time has already run out, so
			// it goes on the next frame.
			seen.transform.position = new Vector3(30, 0, 10);
			EngineHost.Step(0.25f);
			Assert.False(Alive(seen));
		}

		private static GameObject Shell(Vector3 position, bool onlyDeactivate)
		{
			GameObject go = new GameObject("Casing");
			go.transform.position = position;
			// dontKillDeactivate is set while the object is inactive, so the component reads it
			// when it first starts.
			go.SetActive(false);
			EngineHost.SetField(go.AddComponent<KillMeOutOfSight>(), "dontKillDeactivate", onlyDeactivate);
			go.SetActive(true);
			return go;
		}

		private static bool Alive(GameObject go) { return go != null && go.activeSelf; }

		[Fact]
		public void KeepAliveObjectSurvivesSceneLoads()
		{
			EngineHost.RegisterScene("First", () =>
			{
				new GameObject("_Persistent").AddComponent<KeepAlive>();
				new GameObject("Level");
			});
			EngineHost.RegisterScene("Second", () => new GameObject("Level2"));
			// Loading Second after First replaces First's objects, except the one holding
			// KeepAlive.
			EngineHost.LoadFirstScene("First");
			EngineHost.LoadFirstScene("Second");
			Assert.NotNull(GameObject.Find("_Persistent"));
			Assert.Null(GameObject.Find("Level"));
			Assert.NotNull(GameObject.Find("Level2"));
		}
	}
}
