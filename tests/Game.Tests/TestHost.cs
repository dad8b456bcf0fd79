using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	// Base of every test: a fresh data folder, a reset engine, the game's log captured.
	public abstract class TestHost : IDisposable
	{
		// A port that is free on this machine, asked of the OS once, for the score-server stand-in.
		protected static readonly int WarEffortPort = FreePort();
		protected readonly string DataPath;
		protected readonly StringWriter Log = new StringWriter();
		private readonly TextWriter consoleOut = Console.Out;

		protected TestHost()
		{
			DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(DataPath);
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataPath);
			Environment.SetEnvironmentVariable("WAR_EFFORT_SERVER", "127.0.0.1");
			Environment.SetEnvironmentVariable("WAR_EFFORT_PORT", WarEffortPort.ToString());
			Console.SetOut(Log);
			EngineHost.Reset();
			ResetStatics(typeof(tactical.gamemode.GamePlayerStats));
		}

		private static int FreePort()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		// Runs the static initialisers of game classes again, as a new process would.
		protected static void ResetStatics(params Type[] types)
		{
			foreach (Type type in types)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (!field.IsLiteral && !field.IsInitOnly)
						field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
				if (type.TypeInitializer == null)
					continue;
				DynamicMethod rerun = new DynamicMethod("rerun", null, Type.EmptyTypes, type.Module, true);
				ILGenerator il = rerun.GetILGenerator();
				il.Emit(OpCodes.Call, type.TypeInitializer);
				il.Emit(OpCodes.Ret);
				rerun.Invoke(null, null);
			}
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
