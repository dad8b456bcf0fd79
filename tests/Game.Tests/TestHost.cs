using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	// Base of every test: a fresh data folder, a reset engine, the game's log captured.
	public abstract class TestHost : IDisposable
	{
		protected readonly string DataPath;
		protected readonly StringWriter Log = new StringWriter();
		private readonly TextWriter consoleOut = Console.Out;

		protected TestHost()
		{
			DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(DataPath);
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataPath);
			Console.SetOut(Log);
			EngineHost.Reset();
			ResetStatics(typeof(tactical.gamemode.GamePlayerStats));
		}

		// Runs the static initialisers of game classes again, as a new process would.
		protected static void ResetStatics(params Type[] types)
		{
			foreach (Type type in types)
				type.TypeInitializer?.Invoke(null, null);
		}

		protected static void Steps(int frames, float seconds = 1f / 60f)
		{
			for (int i = 0; i < frames; i++)
				EngineHost.Step(seconds);
		}

		public void Dispose()
		{
			EngineHost.Reset();
			Console.SetOut(consoleOut);
			try { Directory.Delete(DataPath, true); } catch (IOException) { }
		}
	}
}
